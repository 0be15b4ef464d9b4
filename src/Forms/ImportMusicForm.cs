/*
 * Reads a MusicXML score picked when the form loads and splits each score part into one
 * single-voice note list per staff and chord layer. When the save button is clicked, those lists
 * are packed onto eight channels and turned into channel instructions. The instructions are laid
 * out in one segment at ARAM 0x5828, which replaces the matching segment in a collection built
 * from the chosen entry; that collection is appended to the BGM list. initData must run before the
 * form is shown. The shared state is `parts` and the instrument up-downs, both filled in Load and
 * read on save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.BGM;
using System.Xml.Serialization;
using System.IO;
using SuperMetroidAutoRepointTool.BGM.MusicXML;

namespace SuperMetroidAutoRepointTool.Forms
{
	public class ImportMusicForm : Form
	{
		/// <summary>
		/// Set by initData. On save, the selected BGM entry is read from it and the new collection
		/// is appended to it.
		/// </summary>
		MusicCollectionList musicCollections;

		/// <summary>
		/// One list per (score part, staff, chord layer), in Parse order. noteEvent.part holds the
		/// score part index, not the position in this list.
		/// </summary>
		List<List<noteEvent>> parts;

		public ImportMusicForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Lists BGM indices 1 to Count-1, each shown as index*3 in two hex digits (index 1 → "03",
		/// index 2 → "06"). Combo index 0 is BGM[1], which is why save adds 1 back. With fewer than
		/// two BGM entries the combo stays empty, and setting SelectedIndex to 0 throws.
		/// </summary>
		internal void initData(MusicCollectionList musicCollections)
		{
			this.musicCollections = musicCollections;
			this.musicCollectionListBox.Items.Clear();
			for (int i = 1; i < this.musicCollections.BGM.Count; i++)
				this.musicCollectionListBox.Items.Add(string.Format("{0:X2}", i * 3));
			this.musicCollectionListBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Cancelling the file dialog closes the form before anything is parsed.
		/// </summary>
		private void ImportMusicForm_Load(object sender, EventArgs e)
		{
			if (importMusicXMLDialog.ShowDialog() != DialogResult.OK) { this.Close(); return; }

			this.parts = Parse(importMusicXMLDialog.FileName);

			this.partInstrumentMappingUpDowns = new List<NumericUpDown>();
			// The count is the score part index of the last list plus 1. That equals the number of
			// score parts, because each part yields at least one list. The last list must be
			// non-empty or [0] throws.
			for (int i = parts.Last()[0].part + 1, j = 0; j < i; j++)
			{
				NumericUpDown upDown = new NumericUpDown();
				upDown.Margin = new Padding(2, 2, 2, 2);
				upDown.Size = new System.Drawing.Size(80, 20);
				upDown.Value = 24;
				flowLayoutPanel1.Controls.Add(upDown);
				this.partInstrumentMappingUpDowns.Add(upDown);
			}
		}

		/// <summary>
		/// For each part, walks staves 1..N and, within each staff, chord layers 0..M-1. Each
		/// combination is parsed into its own list. For example, one staff holding a three-note
		/// chord yields three lists.
		/// </summary>
		private static List<List<noteEvent>> Parse(string filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SuperMetroidAutoRepointTool.BGM.MusicXML.scorepartwise));
			scorepartwise song;
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
				song = (scorepartwise)serializer.Deserialize(fs);
			if (song == null) throw new Exception("Could not load data from file.");

			// Every part must have the same measure count as the first part, or the import stops.
			if (!song.part.All(p => p.measure.Count() == song.part[0].measure.Count()))
				throw new Exception("Parts are not of equal length.");

			List<List<noteEvent>> parts = new List<List<noteEvent>>();
			for (int i = 0; i < song.part.Length; i++)
			{
				int staves = countStaves(song.part[i]);
				for (int j = 1; j <= staves; j++)
				{
					int subParts = countSubParts(song.part[i], j);
					for (int k = 0; k < subParts; k++)
					{
						List<noteEvent> events = ParsePart(song.part[i], i, j, k);
						parts.Add(events);
					}
				}
			}
			return parts;
		}

		/// <summary>
		/// Returns the highest staff number found on any note, and never less than 1. Notes without
		/// a staff do not raise it.
		/// </summary>
		private static int countStaves(scorepartwisePart part)
		{
			int maxStaffIndex = 1;
			foreach (var measure in part.measure)
				foreach (var item in measure.Items)
				{
					note noteItem;
					if ((noteItem = item as note) != null && noteItem.staff != null)
					{
						int staffIndex = int.Parse(noteItem.staff);
						if (staffIndex > maxStaffIndex)
							maxStaffIndex = staffIndex;
					}
				}
			return maxStaffIndex;
		}

		/// <summary>
		/// Counts the longest run of chord-flagged notes following a plain note on this staff, plus
		/// one; with no chords it returns 1. Notes on other staves are skipped without resetting
		/// the run.
		/// </summary>
		private static int countSubParts(scorepartwisePart part, int staffIndex)
		{
			int maxSubPartIndex = 1;
			int subPartIndex = 1;
			foreach (var measure in part.measure)
				foreach (object item in measure.Items)
				{
					note noteItem;
					if ((noteItem = item as note) != null)
					{
						if (int.Parse(noteItem.staff ?? "1") != staffIndex) continue;
						if (noteItem.ItemsElementName.Any(n => n == ItemsChoiceType1.chord))
						{
							subPartIndex++;
							if (subPartIndex > maxSubPartIndex) maxSubPartIndex = subPartIndex;
						}
						else subPartIndex = 1;
					}
				}
			return maxSubPartIndex;
		}

		/// <summary>
		/// Builds one layer of one staff. Times and durations are in units of duration/divisions/4,
		/// so with divisions 2 a duration of 4 becomes 0.5. Only plain notes on this staff advance
		/// timeIndex; notes on other staves are ignored entirely.
		/// </summary>
		private static List<noteEvent> ParsePart(scorepartwisePart part, int partIndex, int staffIndex, int subPartIndex)
		{
			List<noteEvent> events = new List<noteEvent>();
			double timeIndex = 0;
			int subPartCount = 0;
			int divisions = 1;

			foreach (var measure in part.measure)
				foreach (var item in measure.Items)
				{
					if (item == null) continue;

					attributes attributesItem;
					note noteItem;
					// Divisions apply to every later note until another attributes item changes
					// them; before any is seen, they are 1.
					if ((attributesItem = item as attributes) != null)
					{
						if (attributesItem.divisionsSpecified)
							divisions = (int)attributesItem.divisions;
						continue;
					}
					else if ((noteItem = item as note) == null) continue;

					noteEvent ev = new noteEvent();
					ev.part = partIndex;
					// A note with no duration element keeps the default of 1.
					double duration = 1;
					bool isChord = false;
					if (int.Parse(noteItem.staff ?? "1") == staffIndex)
					{

						// Items and ItemsElementName are parallel arrays, so the element name at
						// the same index tells how to cast the item.
						for (int curr = 0; curr < noteItem.Items.Length; curr++)
						{
							var itemType = noteItem.ItemsElementName[curr];
							switch (itemType)
							{
								case ItemsChoiceType1.duration:
									duration = ((double)((decimal)noteItem.Items[curr])) / divisions / 4;
									// The scaled duration must be whole in 1/96 steps; 0.5 gives
									// 48 and passes.
									if (Math.Floor(duration * 96) != duration * 96)
										throw new Exception("Can't support durations with resolution smaller than a 1/96 note.");
									break;
								case ItemsChoiceType1.rest:
									ev.note = 0;
									break;
								case ItemsChoiceType1.pitch:
									pitch pitch = (pitch)noteItem.Items[curr];
									try {
										// The key joins the step, a natural sign and the octave.
										// If that octave is not in the table, octave 4 is used
										// instead.
										string key = pitch.step.ToString() + "♮" + pitch.octave;
										ev.note = TypeConverterNote.notesToBytes[key];
									}
									catch(KeyNotFoundException)
									{
										string key = pitch.step.ToString() + "♮4";
										ev.note = TypeConverterNote.notesToBytes[key];
									}
									if (pitch.alterSpecified)
									{
										// Alter is added directly to the note byte. A result below
										// 128 gets 8 added, and one above 199 gets 8 removed; for
										// example, 128 with alter -1 gives 127 and then 135.
										ev.note = (byte)(ev.note + pitch.alter);
										if (ev.note < 128) ev.note += 8;
										else if (ev.note > 199) ev.note -= 8;
									}
									break;
								case ItemsChoiceType1.chord:
									isChord = true;
									break;
							}
						}

						// Counts chord notes since the last plain note on this staff: 0 for the
						// plain note, 1 for its first chord note, and so on.
						if (isChord) subPartCount++;
						else subPartCount = 0;

						// Notes outside the wanted layer become rests. Plain notes in higher
						// layers then act as timing placeholders.
						if (subPartCount != subPartIndex) ev.note = 0;

						// A chord note of the wanted layer replaces the placeholder just added and
						// takes its start time. If it is shorter, a rest fills the remainder:
						// placeholder 0.5 at t=1 plus a 0.25 note gives a note at 1 and a rest at
						// 1.25. Chord notes of other layers are dropped.
						if (subPartCount != 0 && subPartCount == subPartIndex)
						{
							noteEvent priorEvent = events.Last();
							events.RemoveAt(events.Count - 1);
							ev.duration = duration;
							ev.timeIndex = priorEvent.timeIndex;
							events.Add(ev);

							if (duration < priorEvent.duration)
							{
								ev = new noteEvent();
								ev.part = partIndex;
								ev.duration = priorEvent.duration - duration;
								ev.note = 0;
								ev.timeIndex = priorEvent.timeIndex + duration;
								events.Add(ev);
							}
						}
						else if (subPartCount == 0)
						{
							ev.duration = duration;
							ev.timeIndex = timeIndex;
							timeIndex += ev.duration;
							events.Add(ev);
						}
					}
				}

			return events;
		}

		private void saveBGMButton_Click(object sender, EventArgs e)
		{
			// allocateChannels must run first, because generateAssembly reads the channel it
			// writes into each noteEvent.
			this.allocateChannels(this.parts);
			List<List<ChannelInstruction>> instructions = this.generateAssembly(this.parts);

			// Instructions are placed in order inside 0x5842..0xCBFF. With eight channels, the
			// pointer table at 0x5832 ends exactly at 0x5842.
			Interval<ARAMAddress> songSpaceAvailable =
				new Interval<ARAMAddress>(new ARAMAddress(0x5842), new ARAMAddress(0xCBFF));
			foreach (List<ChannelInstruction> instructionList in instructions)
				foreach (ChannelInstruction instruction in instructionList)
					instruction.address = songSpaceAvailable.Allocate(instruction.getSize());
			
			// The segment runs from 0x5828 to the interval's start after all allocations, covering
			// the header, the pointer table and every instruction.
			ushort songSegmentSpace = (ushort)(songSpaceAvailable.GetStart().GetAddressPC() - 0x5828);
			MusicCollectionSegment segment = new MusicCollectionSegment();
			segment.targetARAMaddress = 0x5828;
			segment.segmentData = new byte[songSegmentSpace];
			segment.segmentLength = songSegmentSpace;
			// Fixed header words. The word at 0x582A points to 0x5832, where the per-channel
			// pointer table begins.
			segment.WriteShort(new ARAMAddress(0x5828), 0x582A);
			segment.WriteShort(new ARAMAddress(0x582A), 0x5832);
			segment.WriteShort(new ARAMAddress(0x582C), 0xff);
			segment.WriteShort(new ARAMAddress(0x582E), 0x582A);
			segment.WriteShort(new ARAMAddress(0x5830), 0x0000);
			for (int part = 0; part < instructions.Count(); part++)
			{
				// Each non-empty channel gets a two-byte entry holding the address of its first
				// instruction.
				segment.WriteShort(new ARAMAddress((ushort)(0x5832 + part * 2)), instructions[part][0].address.GetAddressPC());
				foreach (ChannelInstruction instruction in instructions[part])
					instruction.writeToSegment(segment);
			}

			// Only a data segment targeting 0x5828 is swapped; if none exists, the collection is
			// appended unchanged.
			MusicCollection collection = new MusicCollection(this.musicCollections.BGM[this.musicCollectionListBox.SelectedIndex + 1]);
			for (int i = 0; i < collection.dataSegments.Count; i++)
				if (collection.dataSegments[i].targetARAMaddress == 0x5828)
					collection.dataSegments[i] = segment;
			this.musicCollections.BGM.Add(collection);
			this.Close();
		}

		/// <summary>
		/// Turns each list into spans of continuous sound, from a first non-rest to the next rest.
		/// A span still open at the end runs to the song end. Spans are handled longest first. A
		/// span first tries channels its list already uses and needs the whole span free; otherwise
		/// it takes the first channel containing it. The channel then loses that time, and notes
		/// starting in the span are tagged. Rests outside spans keep channel -1.
		/// </summary>
		private void allocateChannels(List<List<noteEvent>> parts)
		{
			List<Tuple<int, Interval<DoubleAsInt>>> noteIntervals = new List<Tuple<int, Interval<DoubleAsInt>>>();
			// Song end is the latest end over all lists; every list must be non-empty for Last to
			// succeed.
			double endTime = parts.Max(p => p.Last().timeIndex + p.Last().duration);
			for(int part = 0; part < parts.Count; part++)
			{
				List<noteEvent> events = parts[part];
				double start = -1;
				foreach(noteEvent ev in events)
				{
					if(ev.note == 0)
					{
						if(start != -1)
						{
							noteIntervals.Add(Tuple.Create(part, new Interval<DoubleAsInt>(start, ev.timeIndex)));
							start = -1;
						}
					}
					else if(start == -1)
					{
						start = ev.timeIndex;
					}
				}
				if (start != -1) noteIntervals.Add(Tuple.Create(part, new Interval<DoubleAsInt>(start, endTime)));
			}

			noteIntervals.Sort((a, b) => b.Item2.GetSize().CompareTo(a.Item2.GetSize()));
			Interval<DoubleAsInt>[] timeAvailable = new Interval<DoubleAsInt>[8];
			for (int i = 0; i < 8; i++) timeAvailable[i] = new Interval<DoubleAsInt>(0, endTime);
			List<int>[] partData = new List<int>[parts.Count];
			for (int i = 0; i < partData.Count(); i++) partData[i] = new List<int>();
			foreach (Tuple<int, Interval<DoubleAsInt>> interval in noteIntervals)
			{
				int channel = -1;
				foreach (int existingChannel in partData[interval.Item1])
				{
					// The intersection equals the span only when the channel is free for the whole
					// span.
					if (timeAvailable[existingChannel].GetIntersect(interval.Item2).Equals(interval.Item2))
					{
						channel = existingChannel;
						break;
					}
				}
				if (channel == -1)
				{
					for (int i = 0; i < 8; i++)
					{
						if (timeAvailable[i].Contains(interval.Item2))
						{
							channel = i;
							partData[interval.Item1].Add(i);
							break;
						}
					}
				}
				if (channel == -1)
					throw new Exception("Can't support more than eight notes playing at once.");
				timeAvailable[channel].RemoveInterval(interval.Item2);
				foreach (noteEvent note in parts[interval.Item1])
					if (interval.Item2.Contains(note.timeIndex))
						note.channel = channel;
			}
		}

		/// <summary>
		/// First merges all lists by start time into eight channel lists. Ties go to the lower list
		/// index because of &lt;=, and events with channel -1 are skipped. Rests are inserted for
		/// gaps, and every channel is padded to the song end. Then each used channel gets a setup,
		/// per-event notes with holds and length changes, and a final return.
		/// </summary>
		private List<List<ChannelInstruction>> generateAssembly(List<List<noteEvent>> parts)
		{
			//Organize notes
			List<noteEvent>[] organizedMusic = new List<noteEvent>[8].Select(n => new List<noteEvent>()).ToArray();
			{
				int[] partPointers = new int[parts.Count];
				while (partPointers.Select((p, i) => p < parts[i].Count).Any(b => b))
				{
					int bestPartPointer = partPointers
						.Select((q, i) => Tuple.Create(i, q))
						.Where(t => t.Item2 < parts[t.Item1].Count)
						.Select(t => Tuple.Create(t.Item1, parts[t.Item1][t.Item2].timeIndex))
						.Aggregate((a, b) => a.Item2 <= b.Item2 ? a : b).Item1;
					noteEvent theNote = parts[bestPartPointer][partPointers[bestPartPointer]];
					if (theNote.channel != -1)
					{
						if (organizedMusic[theNote.channel].Count > 0)
						{
							noteEvent previousEvent = organizedMusic[theNote.channel].Last();
							double expectedTick = previousEvent.timeIndex + previousEvent.duration;
							if (expectedTick < theNote.timeIndex)
							{
								noteEvent gap = new noteEvent()
								{
									timeIndex = expectedTick,
									duration = theNote.timeIndex - expectedTick,
									note = 0, // rest
									channel = previousEvent.channel,
									part = previousEvent.part
								};
								organizedMusic[theNote.channel].Add(gap);
							}
						}
						else if(theNote.timeIndex > 0)
						{
							noteEvent gap = new noteEvent()
							{
								timeIndex = 0,
								duration = theNote.timeIndex,
								note = 0, // rest
								channel = theNote.channel,
								part = theNote.part
							};
							organizedMusic[theNote.channel].Add(gap);
						}
						organizedMusic[theNote.channel].Add(theNote);
					}
					partPointers[bestPartPointer]++;
				}
				// Empty channels become null, so they get no instruction list and no pointer-table
				// entry.
				organizedMusic = organizedMusic.Select(c => c.Count <= 0 ? null : c).ToArray();
			}
			double endTime = parts.Max(p => p.Last().timeIndex + p.Last().duration);
			foreach (var channel in organizedMusic)
			{
				if (channel == null) continue;
				noteEvent lastNote = channel.Last();
				double expectedTick = lastNote.timeIndex + lastNote.duration;
				if (expectedTick < endTime)
				{
					// Only duration, note and part are read after this point, so the zero
					// timeIndex does not matter.
					noteEvent gap = new noteEvent()
					{
						timeIndex = 0,
						duration = endTime - expectedTick,
						note = 0, // rest
						channel = lastNote.channel,
						part = lastNote.part
					};
					channel.Add(gap);
				}
			}

			//Generate instructions
			List<List<ChannelInstruction>> instructions = new List<List<ChannelInstruction>>();
			bool hasGenChannelPreamble = false;
			foreach (var channelMusic in organizedMusic)
			{
				if (channelMusic == null) continue;

				List<ChannelInstruction> instructionList = new List<ChannelInstruction>();
				// Song volume, transpose, speed and echo settings are emitted once, at the start
				// of the first used channel only.
				if (!hasGenChannelPreamble)
				{
					hasGenChannelPreamble = true;
					{
						var instruction = ChannelInstruction.of<SongVolumeChannelInstruction>();
						instruction.Volume = 0xF0;
						instructionList.Add(instruction);
					}
					{
						var instruction = ChannelInstruction.of<TransposeSongChannelInstruction>();
						instruction.Steps = 0;
						instructionList.Add(instruction);
					}
					{
						var instruction = ChannelInstruction.of<SetSongSpeedChannelInstruction>();
						instruction.Speed = 0x2F;
						instructionList.Add(instruction);
					}
					{
						var instruction = ChannelInstruction.of<DisableEchoChannelInstruction>();
						instructionList.Add(instruction);
					}
				}

				{
					var instruction = ChannelInstruction.of<TransposeChannelInstruction>();
					instruction.Steps = 0;
					instructionList.Add(instruction);
				}
				{
					var instruction = ChannelInstruction.of<TransposeCentsChannelInstruction>();
					instruction.Cents = 0;
					instructionList.Add(instruction);
				}
				{
					var instruction = ChannelInstruction.of<PanChannelInstruction>();
					instruction.Pan = 0;
					instructionList.Add(instruction);
				}
				{
					var instruction = ChannelInstruction.of<SetLengthVolumeChannelInstruction>();
					instruction.Value = 0x60;
					instructionList.Add(instruction);
				}
				{
					var instruction = ChannelInstruction.of<SetLengthVolumeChannelInstruction>();
					instruction.Value = 0x7F;
					instructionList.Add(instruction);
				}

				double priorLength = 1d;
				int priorPart = -1;
				foreach (var ev in channelMusic)
				{
					// priorPart starts at -1, so each channel's first event always sets an
					// instrument. The instrument comes from the up-down for the score part.
					if(ev.part != priorPart)
					{
						var insChange = ChannelInstruction.of<ChangeInstrumentChannelInstruction>();
						insChange.Instrument = (byte)this.partInstrumentMappingUpDowns[ev.part].Value;
						instructionList.Add(insChange);
					}
					// Build note
					List<ChannelInstruction> bitsAsInstruction = new List<ChannelInstruction>();
					if (ev.note == 0)
					{
						var restChannelInstruction = ChannelInstruction.of<RestChannelInstruction>();
						bitsAsInstruction.Add(restChannelInstruction);
					}
					else
					{
						var playNoteChannelInstruction = ChannelInstruction.of<PlayNoteChannelInstruction>();
						playNoteChannelInstruction.Note = ev.note;
						bitsAsInstruction.Add(playNoteChannelInstruction);
					}

					// This is the fractional part of the duration; 2.5 gives 0.5.
					double tickGoneToPrior = ev.duration - Math.Floor(ev.duration);
					// Adjust length for prevoius note if it ends with a fraction leftover
					{
						if (ev.duration > 1 && tickGoneToPrior != 0)
						{
							var lengthAdjustment = ChannelInstruction.of<SetLengthVolumeChannelInstruction>();
							lengthAdjustment.Value = 0x60;
							bitsAsInstruction.Add(lengthAdjustment);
						}
					}
					// Add hold notes for duration measures
					for (int i = 1; i < ev.duration; i++)
					{
						if (ev.note == 0)
						{
							var holdChannelInstruction = ChannelInstruction.of<RestChannelInstruction>();
							bitsAsInstruction.Add(holdChannelInstruction);
						}
						else
						{
							var holdNoteChannelInstruction = ChannelInstruction.of<HoldNoteChannelInstruction>();
							bitsAsInstruction.Add(holdNoteChannelInstruction);
						}
					}
					// Adjust length if duration is different from last
					if (ev.duration != priorLength)
					{
						if(priorLength != 1 || tickGoneToPrior != 0)
						{
							var lengthAdjustment = ChannelInstruction.of<SetLengthVolumeChannelInstruction>();
							// Lengths less than 96 (value of 0x60) specify a fraction of the tick to play
							lengthAdjustment.Value = (byte)(0x60 * tickGoneToPrior);
							// Lengths of 0 specify 0x60, so adjust accordingly.
							if (lengthAdjustment.Value == 0) lengthAdjustment.Value = 0x60;
							bitsAsInstruction.Insert(0, lengthAdjustment);
						}
					}
					// Multi-unit events are treated as leaving the length at 1 for the next
					// comparison.
					if (ev.duration > 1) priorLength = 1; else priorLength = ev.duration;
					priorPart = ev.part;
					instructionList.AddRange(bitsAsInstruction);
				}

				{
					// Every channel list ends with this instruction, after all its events.
					var returnChannelInstruction = ChannelInstruction.of<ReturnOrLoopChannelInstruction>();
					instructionList.Add(returnChannelInstruction);
					instructions.Add(instructionList);
				}
			}
			return instructions;
		}

		/// <summary>
		/// note 0 means a rest. channel stays -1 until allocateChannels assigns one.
		/// </summary>
		private class noteEvent
		{
			public byte note;
			public double duration;
			public double timeIndex;
			public int part;
			public int channel = -1;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null) this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Replaced in Load with one up-down per score part, indexed by noteEvent.part.
		/// </summary>
		private List<NumericUpDown> partInstrumentMappingUpDowns = new List<NumericUpDown>();

		/// <summary>
		/// Designer layout. It also wires the Load handler that opens the file dialog and the save
		/// button's click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.importMusicXMLDialog = new System.Windows.Forms.OpenFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.musicCollectionListBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.saveBGMButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// importMusicXMLDialog
			// 
			this.importMusicXMLDialog.FileName = "song.xml";
			this.importMusicXMLDialog.Filter = "MusicXML Files|*.xml";
			this.importMusicXMLDialog.Title = "Import MusicXML Song";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 8);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(250, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Copy instruments and samples from music collection";
			// 
			// musicCollectionListBox
			// 
			this.musicCollectionListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.musicCollectionListBox.FormattingEnabled = true;
			this.musicCollectionListBox.Location = new System.Drawing.Point(95, 25);
			this.musicCollectionListBox.Margin = new System.Windows.Forms.Padding(2);
			this.musicCollectionListBox.Name = "musicCollectionListBox";
			this.musicCollectionListBox.Size = new System.Drawing.Size(52, 21);
			this.musicCollectionListBox.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 27);
			this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Music Collection";
			// 
			// saveBGMButton
			// 
			this.saveBGMButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.saveBGMButton.Location = new System.Drawing.Point(167, 214);
			this.saveBGMButton.Margin = new System.Windows.Forms.Padding(2);
			this.saveBGMButton.Name = "saveBGMButton";
			this.saveBGMButton.Size = new System.Drawing.Size(142, 31);
			this.saveBGMButton.TabIndex = 11;
			this.saveBGMButton.Text = "Import music collection";
			this.saveBGMButton.UseVisualStyleBackColor = true;
			this.saveBGMButton.Click += new System.EventHandler(this.saveBGMButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.flowLayoutPanel1);
			this.groupBox1.Location = new System.Drawing.Point(165, 27);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
			this.groupBox1.Size = new System.Drawing.Size(144, 183);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Part to instrument mapping";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(2, 15);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(140, 166);
			this.flowLayoutPanel1.TabIndex = 13;
			// 
			// ImportMusicForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(317, 252);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.saveBGMButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.musicCollectionListBox);
			this.Controls.Add(this.label1);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.Name = "ImportMusicForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "ImportMusicForm";
			this.Load += new System.EventHandler(this.ImportMusicForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.OpenFileDialog importMusicXMLDialog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox musicCollectionListBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button saveBGMButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
