using System.Xml.Serialization;

// The parts of a MusicXML score-partwise file that ImportMusicForm reads; XmlSerializer skips every other element.
namespace SuperMetroidAutoRepointTool.BGM.MusicXML
{
    [XmlRoot("score-partwise", Namespace = "")]
    public class scorepartwise
    {
        [XmlElement("part")]
        public scorepartwisePart[] part;
    }

    public class scorepartwisePart
    {
        [XmlElement("measure")]
        public scorepartwisePartMeasure[] measure;
    }

    public class scorepartwisePartMeasure
    {
        [XmlElement("attributes", typeof(attributes))]
        [XmlElement("note", typeof(note))]
        public object[] Items;
    }

    public class attributes
    {
        public decimal divisions;

        [XmlIgnore]
        public bool divisionsSpecified;
    }

    public class note
    {
        // chord and rest are empty elements (a rest may hold its display position); only their presence counts.
        [XmlElement("chord", typeof(object))]
        [XmlElement("duration", typeof(decimal))]
        [XmlElement("pitch", typeof(pitch))]
        [XmlElement("rest", typeof(object))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items;

        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName;

        public string staff;
    }

    public enum ItemsChoiceType1
    {
        chord, duration, pitch, rest
    }

    public class pitch
    {
        public step step;

        public decimal alter;

        [XmlIgnore]
        public bool alterSpecified;

        public string octave;
    }

    public enum step
    {
        A, B, C, D, E, F, G
    }
}
