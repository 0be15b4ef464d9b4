using System.IO;
using System.Linq;
using SuperMetroidAutoRepointTool;
using Xunit;

public class LunarTests
{
    // A 4 MiB ROM image holding `block` at PC offset 0x10000, read through ROM.
    static ROM RomWith(byte[] block)
    {
        byte[] image = new byte[0x400000];
        block.CopyTo(image, 0x10000);
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, image);
        ROM rom = new ROM(path);
        File.Delete(path);
        return rom;
    }

    [Fact]
    public void CompressedDataRoundTripsThroughRom()
    {
        byte[] data = Enumerable.Repeat((byte)0x7F, 100)                       // fill
            .Concat(Enumerable.Range(0, 60).Select(i => (byte)(i * 7 + 1)))     // no pattern
            .Concat(Enumerable.Range(0, 40).Select(i => (byte)(i % 2 == 0 ? 0x12 : 0x34)))
            .Concat(Enumerable.Range(0, 60).Select(i => (byte)(i * 7 + 1)))     // repeat of the above
            .ToArray();
        byte[] packed = ROM.GetCompressedData(data);
        // 260 input bytes must come out under 110, so the fill, alternating and repeated parts
        // must not be stored as plain copies.
        Assert.True(packed.Length < 110, "runs are packed: " + packed.Length);

        ROM rom = RomWith(packed);
        Address at = new Address(0x10000, true);
        Assert.Equal(data, rom.GetUncompressedData(at));
        // Reading the block back compressed yields exactly the bytes written, so its length is
        // found from its own end marker.
        Assert.Equal(packed, rom.GetCompressedData(at));
        rom.CloseROM();
    }

    [Fact]
    public void EveryCommandDecompresses()
    {
        byte[] block =
        {
            0x02, 0x41, 0x42, 0x43,   // 0 copy 3 bytes
            0x23, 0x11,               // 1 byte fill x4
            0x43, 0x12, 0x34,         // 2 word fill x4
            0x62, 0x05,               // 3 increasing fill x3
            0x82, 0x00, 0x00,         // 4 copy 3 from output offset 0
            0xA1, 0x07, 0x00,         // 5 copy 2 from offset 7, XOR 0xFF
            0xC1, 0x08,               // 6 copy 2 from 8 back
            0xFC, 0x02, 0x0A,         // long header, 7: copy 3 from 10 back, XOR 0xFF
            0xE4, 0x27, 0x99,         // long header, 1: byte fill x40
            0xFF
        };
        // Worked: 0x12 0x34 XOR 0xFF gives 0xED 0xCB. Command 6 at output 19 reads from 11 (0x05
        // 0x06). Command 7 at output 21 reads from 11 and inverts 05 06 07 to FA F9 F8. 0xE4 0x27
        // is a long header for command 1, length 0x27 + 1 = 40. 0xFF ends the block.
        byte[] expected = new byte[]
        {
            0x41, 0x42, 0x43, 0x11, 0x11, 0x11, 0x11, 0x12, 0x34, 0x12, 0x34, 0x05, 0x06, 0x07,
            0x41, 0x42, 0x43, 0xED, 0xCB, 0x05, 0x06, 0xFA, 0xF9, 0xF8
        }.Concat(Enumerable.Repeat((byte)0x99, 40)).ToArray();

        ROM rom = RomWith(block);
        Assert.Equal(expected, rom.GetUncompressedData(new Address(0x10000, true)));
        rom.CloseROM();
    }
}
