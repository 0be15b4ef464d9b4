/*
 * Parses a song's instruction list out of a segment, starting at an ARAM address, and writes it
 * back after edits. Each 2-byte word is classified by value. A nonzero high byte marks a sheet
 * pointer, which is parsed into a SongSheet; zero ends the list; 0x0080 and 0x0081 are one-word
 * commands. Anything else is a loop whose second word holds the ARAM address of an earlier
 * instruction. writeToSegment walks the same list from songAddress, rewriting pointers from the
 * linked sheets, duplicates and loop targets, with loops taking 4 bytes and every other
 * instruction 2.
 */
using System.Collections.Generic;
using System;

using System.Linq;
using System.Windows.Forms;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool.BGM
{
    // A single song is a sequence of commands that control sound channels
    public class Song
    {
        public ARAMAddress songAddress;
        public List<SongInstruction> instructions = new List<SongInstruction>();

        public Song(MusicCollectionSegment segment, ARAMAddress songAddress)
        {
            this.songAddress = songAddress;
            ARAMAddress address = this.songAddress;
            SongInstruction command;
            do
            {
                ushort cmd = segment.ReadShort(address);
                // Any word of 0x0100 or above counts as a sheet pointer; e.g. 0x5828 loads the
                // sheet at ARAM 0x5828.
                if ((cmd & 0xFF00) != 0) // is a sheet address
                {
                    command = new SongInstruction(cmd, address);
                    command.sheet = new SongSheet(segment, new ARAMAddress(cmd));
                    instructions.Add(command);
                    address += 2;
                }
                else if (cmd == 0x0000) // Terminator
                {
                    command = new SongInstruction(cmd, address);
                    instructions.Add(command);
                    break;
                }
                else if (cmd == 0x0080 || cmd == 0x0081)
                {
                    command = new SongInstruction(cmd, address);
                    instructions.Add(command);
                    address += 2;
                }
                else // Loop
                {
                    ushort target = segment.ReadShort(address + 2);
                    // Loops point back by ARAM address, so the target is looked up among
                    // instructions already parsed; a target not among them throws.
                    short targetInstructionNum = -1;
                    // Find target instruction by address
                    for(short i = 0; i < instructions.Count; ++i)
                        if (instructions[i].address.GetAddressPC() == target)
                            targetInstructionNum = i;
                    if (targetInstructionNum < 0)
                        throw new IndexOutOfRangeException("Could not find song instruction pointed to by loop.");
                    command = new SongInstruction(cmd, address);
                    command.target = instructions[targetInstructionNum];
                    // arg stores the target's index in the list; e.g. a loop back to the third
                    // instruction stores 2.
                    command.arg = (ushort)targetInstructionNum;
                    instructions.Add(command);
                    address += 4;
                }
            }
            while (command.type != 0);
        }

        public ushort getSize()
        {
            return (ushort)instructions.Sum(instruction => instruction.getSize());
        }


        // Call after performing all code optimizations
        public void writeToSegment(MusicCollectionSegment segment)
        {
            ARAMAddress address = this.songAddress;
            foreach (var instruction in instructions)
            {
                if (instruction.isLoop())
                {
                    segment.WriteShort(address, instruction.type);
                    // The target address is read from the linked instruction, so the loop follows
                    // that instruction if its address has changed.
                    segment.WriteShort(address + 2, instruction.target.address.GetAddressPC());
                    address += 4;
                }
                else if (instruction.isPlay())
                {
                    // A sheet marked as a duplicate is written as a pointer to the duplicate's
                    // address instead of its own sheet's.
                    if(instruction.duplicate == null)
                        segment.WriteShort(address, instruction.sheet.address.GetAddressPC());
                    else // Point duplicated sheets at the duplicate target
                        segment.WriteShort(address, instruction.duplicate.address.GetAddressPC());
                    address += 2;
                }
                else
                {
                    segment.WriteShort(address, instruction.type);
                    address += 2;
                }
            }
        }
    }
}
