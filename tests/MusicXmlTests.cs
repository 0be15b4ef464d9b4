/*
 * Runs the score import of ImportMusicForm without its dialogs. Parse reads a MusicXML file into
 * parts, and saveBGMButton_Click turns those parts, plus one instrument number per part, into a
 * new music collection appended to the list. Both tests start from MusicTests.Collections, so the
 * list holds two collections before any import. Private members are reached by name through the
 * Any flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.BGM;
using SuperMetroidAutoRepointTool.Forms;
using Xunit;

public class MusicXmlTests
{
    /// <summary>
    /// These flags cover public and private, instance and static members, so the one set finds both
    /// the static Parse and the instance handlers.
    /// </summary>
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    [Fact]
    public void ImportedScoreBecomesANewMusicCollection()
    {
        // The score file sits three folders above the test's output folder.
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "MusicXmlTest.xml");
        MusicCollectionList list = MusicTests.Collections();
        using (ImportMusicForm form = new ImportMusicForm())
        {
            typeof(ImportMusicForm).GetMethod("initData", Any).Invoke(form, new object[] { list });
            // What the form's Load does once the file is chosen: parse it, one instrument box per part.
            object parts = typeof(ImportMusicForm).GetMethod("Parse", Any).Invoke(null, new object[] { file });
            typeof(ImportMusicForm).GetField("parts", Any).SetValue(form, parts);
            // There is one up-down per parsed part, holding the instrument that part plays: 24 and
            // 25.
            typeof(ImportMusicForm).GetField("partInstrumentMappingUpDowns", Any).SetValue(form,
                new List<NumericUpDown> { new NumericUpDown { Value = 24 }, new NumericUpDown { Value = 25 } });
            typeof(ImportMusicForm).GetMethod("saveBGMButton_Click", Any).Invoke(form, new object[] { null, null });
        }

        // The list now holds the two collections from Collections plus the imported one.
        Assert.Equal(3, list.BGM.Count);
        MusicCollectionSegment song = list.BGM[2].dataSegments[0];
        // The new collection's second segment equals the instrument segment of the existing
        // collections.
        Assert.Equal(list.BGM[1].dataSegments[1], list.BGM[2].dataSegments[1]);
        Assert.Equal(new[] { SongInstructionType.Play, SongInstructionType.Loop, SongInstructionType.Stop },
            new Song(song, new ARAMAddress(0x582A)).instructions.Select(i => i.getInstructionType()).ToArray());
        // The song sheet's channels, each read up to its Return.
        ChannelAssembly assembly = new ChannelAssembly(song, new Interval<ARAMAddress>(new ARAMAddress(0x5842), new ARAMAddress((ushort)(0x5828 + song.segmentLength - 1))));
        // The sheet at 5832 has up to eight 2-byte channel pointers, read until the first 0000.
        // Each channel's instructions run from its address up to the first op 0, and each channel
        // is joined into one line.
        string[] channels = Enumerable.Range(0, 8).Select(i => song.ReadShort(new ARAMAddress((ushort)(0x5832 + 2 * i)))).TakeWhile(a => a != 0)
            .Select(a => string.Join(" | ", assembly.instructions.SkipWhile(i => i.address.GetAddressPC() != a).TakeWhile(i => i.op != 0))).ToArray();
        // Every imported channel begins with these same settings.
        string preamble = "Transpose 0 steps up | Transpose 0 cents up | Pan 0 | Length/volume 60 | Length/volume 7F | ";
        Assert.Equal(new[] {
            "Song volume 240 | Transpose song 0 steps up | Song speed 47 | Echo off | " + preamble + "Use instrument 25 | Play G♮3",
            preamble + "Use instrument 24 | Length/volume 18 | Play C♮4 | Rest | Length/volume 30 | Play F♯4",
            preamble + "Use instrument 24 | Length/volume 18 | Play E♮4 | Rest | Length/volume 30 | Rest" }, channels);
    }

    /// <summary>
    /// Writes a MusicXML file with one part and one measure. With 4 divisions per quarter note,
    /// each 16-division note lasts four quarters. The caller deletes the returned temp file.
    /// </summary>
    static string Score(params string[] notes)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "<score-partwise><part id=\"P1\"><measure number=\"1\"><attributes><divisions>4</divisions></attributes>"
            + string.Concat(notes.Select(n => "<note>" + n + "<duration>16</duration></note>")) + "</measure></part></score-partwise>");
        return file;
    }

    [Fact]
    public void ChordsOfEveryStaffAreReadAndMoreThanEightNotesAtOnceAreRefused()
    {
        MethodInfo parse = typeof(ImportMusicForm).GetMethod("Parse", Any);
        // Staff one's note comes first in the measure; staff two's chord still gives two parts.
        string twoStaves = Score("<pitch><step>C</step><octave>4</octave></pitch><staff>1</staff>",
            "<pitch><step>C</step><octave>3</octave></pitch><staff>2</staff>", "<chord/><pitch><step>E</step><octave>3</octave></pitch><staff>2</staff>");
        // This gives three parts: one for staff one's note and two for staff two's chord.
        Assert.Equal(3, ((IList)parse.Invoke(null, new object[] { twoStaves })).Count);

        // Nine notes at once need nine channels: the import is refused, with its reason, and adds nothing.
        string nine = Score(new[] { "C", "D", "E", "F", "G", "A", "B", "C", "D" }.Select((step, i) =>
            (i == 0 ? "" : "<chord/>") + "<pitch><step>" + step + "</step><octave>" + (i < 7 ? 4 : 5) + "</octave></pitch>").ToArray());
        MusicCollectionList list = MusicTests.Collections();
        using (ImportMusicForm form = new ImportMusicForm())
        {
            typeof(ImportMusicForm).GetMethod("initData", Any).Invoke(form, new object[] { list });
            typeof(ImportMusicForm).GetField("parts", Any).SetValue(form, parse.Invoke(null, new object[] { nine }));
            // Invoke wraps the handler's exception in a TargetInvocationException; the inner
            // exception carries the message.
            Exception refused = Assert.Throws<TargetInvocationException>(() =>
                typeof(ImportMusicForm).GetMethod("saveBGMButton_Click", Any).Invoke(form, new object[] { null, null })).InnerException;
            Assert.Equal("Can't support more than eight notes playing at once.", refused.Message);
        }
        // The list still holds the two collections from before, so nothing was appended.
        Assert.Equal(2, list.BGM.Count);
        File.Delete(twoStaves);
        File.Delete(nine);
    }
}
