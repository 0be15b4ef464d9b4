/*
 * Pairs an ARAM address with a display name; the name is read-only and is also what ToString
 * returns.
 */
namespace SuperMetroidAutoRepointTool.BGM
{
    // Metadata for the entry points within a BGM
    public class ChannelEntryPoint
    {
        public ARAMAddress address;
        private string name;

        [System.ComponentModel.Category("Type")]
        [System.ComponentModel.Description("Entry point label")]
        public string Type
        {
            get
            {
                // Constant for every instance, so all entry points report the same label under the
                // "Type" category.
                return "Entry point label";
            }
        }
        
        public ChannelEntryPoint(ARAMAddress address, string name)
        {
            this.address = address;
            this.name = name;
        }
        
        public string Name
        {
            get
            {
                return name;
            }
        }
        
        override public string ToString()
        {
            return Name;
        }
    }
}
