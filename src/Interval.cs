/*
 * Keeps a set of positions as a sorted, singly linked chain of Interval nodes, each holding one
 * inclusive range and a link to the next higher range. The head node is the set object callers
 * hold, so every operation changes nodes in place instead of replacing the head. Adding merges
 * ranges that overlap or touch, where touching is defined through Add(1). Removing trims, splits
 * or collapses ranges, and Allocate carves blocks from the lowest range large enough. Queries such
 * as intersection, containment and size walk both chains in ascending order, and IntervalTest
 * checks all of this with Address values, throwing on the first failed check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SuperMetroidAutoRepointTool.Forms.Logger;

namespace SuperMetroidAutoRepointTool {
    /// <summary>
    /// A position that can be moved by a number of units and measured against another.
    /// </summary>
    public interface IIntAddition<T> {
        /// <summary>
        /// Returns the position moved by offset; the set uses Add(1) to test whether two ranges
        /// touch and Add(-1) to end a range just before a removed one.
        /// </summary>
        T Add(int offset);
        /// <summary>
        /// The set reads end.Diff(start) + 1 as the number of positions in a range, so this is the
        /// step count from other up to this position.
        /// </summary>
        int Diff(T other);
    }

    /**
     * Implements a set of intervals that auto-merges and detect overlapping intervals. 
     */
    public class Interval<T>
        where T : class, IComparable<T>, IIntAddition<T> {

        /// <summary>
        /// Inclusive bounds of this node's range. They hold meaning only while empty is false,
        /// because removal and allocation can mark a node empty without clearing them.
        /// </summary>
        private T start, end;
        /// <summary>
        /// A new node starts empty; a node becomes empty again only when its last range is removed
        /// or allocated while it has no next node.
        /// </summary>
        private bool empty = true;
        /// <summary>
        /// Next higher range. Ranges stay ordered and neither overlap nor touch, so next.start is
        /// always past end.Add(1); MergeInterval restores this after a range grows.
        /// </summary>
        private Interval<T> next;

        /// <summary>
        /// Thrown by the assertion helpers so that IntervalTest stops at the first failed check.
        /// </summary>
        private class AssertionFailureException : Exception {
            public AssertionFailureException() { }
        }

        private static void AssertTrue(bool assertion) {
            if (!assertion) { AssertFail(); }
        }

        private static void AssertFalse(bool assertion) {
            AssertTrue(!assertion);
        }

        /// <summary>
        /// The reference check lets two nulls, or the same object, pass before Equals is called on
        /// o1.
        /// </summary>
        private static void AssertEqual(Object o1, Object o2) {
            if (o1 == o2) { return; }
            AssertTrue(o1.Equals(o2));
        }

        /// <summary>
        /// Calls Equals on o1 directly, so the tests always pass a non-null value first.
        /// </summary>
        private static void AssertNotEqual(Object o1, Object o2) {
            AssertTrue(!o1.Equals(o2));
        }

        private static void AssertNull(Object o) {
            AssertTrue(o == null);
        }

        private static void AssertNotNull(Object o) {
            AssertTrue(o != null);
        }

        private static void AssertFail() {
            throw new AssertionFailureException();
        }

        /// <summary>
        /// Runs testFunc on every pair of sets built from two arrays of d values in the range
        /// 0x80..0x8F, each value v becoming the range from Address(0x8000, v) to Address(0xFFFF,
        /// v). The two arrays act as one odometer: dl is the low digits and dl2 the high ones. For
        /// d = 2 that gives 16^4 − 1 = 65535 calls, because the starting state of all 0x80 values
        /// is advanced before the first test and reached again only at the wrap that ends the loop.
        /// </summary>
        private static void DeepTest(int d, Action<Interval<Address>, Interval<Address>, byte[], byte[]> testFunc) {
            byte[]
                dl = new byte[d],
                dl2 = new byte[d];
            for (int i = 0; i < d; i++) { dl[i] = 0x80; dl2[i] = 0x80; }
            while (true) {
                int i = 0;
                // Increments dl like a counter whose digits run from 0x80 to 0x8F: a digit at 0x8F
                // resets to 0x80 and carries into the next digit.
                do {
                    if (dl[i] < 0x8F) { dl[i]++; break; }
                    dl[i] = 0x80;
                    i++;
                } while (i < d);
                // i reaching d means dl wrapped back to all 0x80, so the carry moves into dl2.
                if (i >= d) {
                    i = 0;
                    do {
                        if (dl2[i] < 0x8F) { dl2[i]++; break; }
                        dl2[i] = 0x80;
                        i++;
                    } while (i < d);
                }
                // dl2 wrapped as well, so every combination has been visited.
                if (i >= d) { break; }

                Interval<Address>
                    t = new Interval<Address>(),
                    u = new Interval<Address>();
                // Duplicate or neighbouring values merge inside AddInterval, so t and u can hold
                // fewer ranges than d.
                foreach (byte b in dl) {
                    t.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                }
                foreach (byte b in dl2) {
                    u.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                }
                testFunc(t, u, dl, dl2);
            }
        }

        public static void IntervalTest() {
            AssertTrue(new Interval<Address>().IsEmpty());
            for (byte i = 0x80; i < 0x90; i++) {
                AssertFalse(new Interval<Address>(
                    new Address(0x8000, i),
                    new Address(0xFFFF, i)
                ).IsEmpty());
            }

            // Two empty sets compare equal, and a non-empty set never equals an empty one.
            AssertEqual(new Interval<Address>(), new Interval<Address>());
            AssertNotEqual(new Interval<Address>(), null);
            for (byte i = 0x80; i < 0x90; i++) {
                AssertNotEqual(new Interval<Address>(
                    new Address(0x8000, i),
                    new Address(0xFFFF, i)
                ), new Interval<Address>());
                AssertNotEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)), null);
                for (byte j = 0x80; j < 0x90; j++) {
                    if (i == j) {
                        AssertEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)), new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));
                    }
                    else {
                        AssertNotEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)), new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));
                    }
                }
            }

            Interval<Address> t;
            // Adding an empty set or null must leave the target unchanged, whether or not the
            // target is empty.
            AddInterval:
            //adding empty intervals shouldn't do anything
            t = new Interval<Address>();
            t.AddInterval(new Interval<Address>());
            AssertEqual(t, new Interval<Address>());
            t = new Interval<Address>();
            t.AddInterval(null);
            AssertEqual(t, new Interval<Address>());
            for (byte i = 0x80; i < 0x90; i++) {
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.AddInterval(new Interval<Address>());
                AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.AddInterval(null);
                AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));
            }


            //adding intervals that exactly equal a single existing one shouldn't do anything
            for (byte i = 0x80; i < 0x90; i++) {
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.AddInterval(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));
                AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));

                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        // t spans the values i through i + k. The check is made both ways round,
                        // so the result must not depend on insertion order.
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        t.AddInterval(new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));
                        Interval<Address> u;

                        u = new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j));
                        u.AddInterval(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k))));
                        AssertEqual(t, u);

                        // A single merged node is expected when j lies from i − 1 up to i + k + 1,
                        // that is overlapping or touching. For example, with i = 0x82 and k = 1, j
                        // = 0x84 touches and merges, while j = 0x85 leaves a second node.
                        if (j >= i && j - i <= k + 1 || Math.Abs(i - j) <= 1) {
                            AssertNull(t.next);
                        }
                        else {
                            AssertNotNull(t.next);
                        }
                    }
                }
            }

            //test arbitrary sets of intervals
            DeepTest(2, delegate (Interval<Address> t2, Interval<Address> u2, byte[] dl, byte[] dl2) {
                // The union of two sets must equal the set built by adding every range from both
                // arrays one at a time.
                t2.AddInterval(u2);
                Interval<Address> v = new Interval<Address>();
                foreach (byte b in dl) {
                    v.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                }
                
                foreach (byte b in dl2) {
                    v.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                }
                
                AssertEqual(t2, v);
            });

            // Removing nothing leaves the set alone, while removing a set's own single range
            // leaves it empty.
            RemoveInterval:
            //removing a empty interval should do nothing
            t = new Interval<Address>();
            t.RemoveInterval(new Interval<Address>());
            AssertEqual(t, new Interval<Address>());
            t = new Interval<Address>();
            t.RemoveInterval(null);
            AssertEqual(t, new Interval<Address>());
            for (byte i = 0x80; i < 0x90; i++) {
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.RemoveInterval(new Interval<Address>());
                AssertEqual(t,  new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.RemoveInterval(null);
                AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));

                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                t.RemoveInterval(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)));
                AssertEqual(t, new Interval<Address>());

                //removing an interval from a single interval
                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        t.RemoveInterval(new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));

                        Interval<Address> u;
                        switch (k) {
                            case 0:
                                if (i == j) {
                                    // t should be empty
                                    AssertEqual(t, new Interval<Address>());
                                }
                                else {
                                    // unaffected
                                    AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k))));
                                }
                                break;
                            default:
                                // The removed value lies within i..i+k. Removing the first value
                                // trims the front, removing the last trims the back, and removing
                                // one in the middle splits the range into two.
                                if (j >= i && j - i <= k) { // is in range
                                    if (j - i == 0) {
                                        AssertEqual(t, new Interval<Address>(new Address(0x8000, (byte)(i + 1)), new Address(0xFFFF, (byte)(i + k))));
                                    }
                                    else if (j - i == k) {
                                        AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k - 1))));
                                    }
                                    else {
                                        u = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(j - 1)));
                                        u.AddInterval(new Interval<Address>(new Address(0x8000, (byte)(j + 1)), new Address(0xFFFF, (byte)(i + k))));
                                        AssertEqual(t, u);
                                    }
                                }
                                else { // unaffected
                                    AssertEqual(t, new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k))));
                                }
                                break;
                        }

                        u = new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j));
                        u.RemoveInterval(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k))));

                        // A single-value set becomes empty exactly when the removed range covers
                        // its value.
                        if (j >= i && j - i <= k) {
                            AssertEqual(u, new Interval<Address>());
                        }
                        else {
                            AssertEqual(u, new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));
                        }
                    }
                }
            }

            // The difference must equal the set built from the values of dl that are not in dl2.
            DeepTest(2, delegate (Interval<Address> t2, Interval<Address> u2, byte[] dl, byte[] dl2) {
                t2.RemoveInterval(u2);
                Interval<Address> v = new Interval<Address>();
                foreach (byte b in dl) {
                    if (!dl2.Contains(b)) {
                        v.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                    }
                    
                }
                AssertEqual(t2, v);
            });

            AllocateInterval:
            try {
                new Interval<Address>().Allocate(0);
                AssertFail();
            }
            catch (ArgumentException ignored) { }
            try { new Interval<Address>().Allocate(1); AssertFail(); }
            catch (OutOfMemoryException ignored) { }

            for (byte i = 0x80; i < 0x90; i++) {
                try {
                    new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).Allocate(0);
                    AssertFail();
                }
                catch (ArgumentException ignored) { }

                // Repeated allocations of s positions from a range 0x1000 long are expected at
                // consecutive positions s apart. For example, with s = 0x101 they are expected at
                // 0x8000, then 0x8101, then 0x8202, and so on.
                for (ushort s = 1; s <= 0x1000; s += 0x100) {
                    t = new Interval<Address>(new Address(0x8000, i), new Address(0x8FFF, i));
                    for (int j = s; j < 0x1000; j += s) {
                        AssertEqual(t.Allocate(s), new Address(new Address((ushort)(0x8000 + j - s), i)));
                    }
                    // The range from 0x8001 to 0xFFFF holds 0x7FFF positions, one fewer than
                    // requested, so Allocate runs out.
                    try { new Interval<Address>(new Address(0x8001, i), new Address(0xFFFF, i)).Allocate(0x8000); AssertFail(); }
                    catch (OutOfMemoryException ignored) { }
                }

                // t holds a range of (k + 1) × 0x1000 positions at value i plus one of 0x1000
                // positions at value j. A block of 0x1000 comes from whichever range is lower,
                // which is first fit. A larger block fits only the range at value i, and one
                // larger than that range fails.
                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        for (ushort s = 1; s <= k + 2; s++) {
                            t = new Interval<Address>(new Address(0x8000, i), new Address((ushort)(0x8FFF + 0x1000 * k), i));
                            t.AddInterval(new Interval<Address>(new Address(0x8000, j), new Address(0x8FFF, j)));

                            if (s > k + 1) {
                                try {
                                    t.Allocate((ushort)(s * 0x1000));
                                    AssertFail();
                                }
                                catch (OutOfMemoryException ignored) { }
                            }
                            else if (s > 1) {
                                AssertEqual(t.Allocate((ushort)(s * 0x1000)), new Address(0x8000, i));
                            }
                            else {
                                AssertEqual(t.Allocate((ushort)(s * 0x1000)), new Address(0x8000, Math.Min(i, j)));
                            }
                        }
                    }
                }
            }

            // Empty sets and null intersect nothing, and each range intersects itself.
            Intersects:
            AssertFalse(new Interval<Address>().IsIntersect(new Interval<Address>()));
            AssertFalse(new Interval<Address>().IsIntersect(null));

            for (byte i = 0x80; i < 0x90; i++) {
                AssertFalse(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).IsIntersect(new Interval<Address>()));
                AssertFalse(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).IsIntersect(null));

                //self-intersects
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                AssertTrue(t.IsIntersect(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i))));

                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        Interval<Address> u = new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j));
                        switch (k) {
                            case 0:
                                if (i == j) {
                                    AssertTrue(t.IsIntersect(u));
                                    AssertTrue(u.IsIntersect(t));
                                }
                                else {
                                    AssertFalse(t.IsIntersect(u));
                                    AssertFalse(u.IsIntersect(t));
                                }
                                break;
                            default:
                                if (j >= i && j - i <= k) { //is in range
                                    AssertTrue(t.IsIntersect(u));
                                    AssertTrue(u.IsIntersect(t));
                                }
                                else {
                                    AssertFalse(t.IsIntersect(u));
                                    AssertFalse(u.IsIntersect(t));
                                }
                                break;
                        }
                    }
                }
            }

            // Checks that IsIntersect is symmetric and leaves both sets unchanged, using copies
            // made beforehand.
            DeepTest(2, delegate (Interval<Address> t2, Interval<Address> u2, byte[] dl, byte[] dl2) {
                Interval<Address>
                    t3 = new Interval<Address>(t2),
                    u3 = new Interval<Address>(u2);
                bool intersect = false;
                foreach (byte b in dl) {
                    if (dl2.Contains(b)) { intersect = true; }
                }
                AssertTrue(t2.IsIntersect(u2) == intersect);
                AssertTrue(u2.IsIntersect(t2) == intersect);
                AssertEqual(t2, t3);
                AssertEqual(u2, u3);
            });


            Intersect:
            AssertEqual(new Interval<Address>().GetIntersect(new Interval<Address>()), new Interval<Address>());
            AssertEqual(new Interval<Address>().GetIntersect(null), new Interval<Address>());

            for (byte i = 0x80; i < 0x90; i++) {
                AssertEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).GetIntersect(new Interval<Address>()), new Interval<Address>());
                AssertEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).GetIntersect(null), new Interval<Address>());

                //self-intersects
                t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i));
                AssertEqual(t.GetIntersect(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i))), t);

                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        Interval<Address> u = new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j));
                        switch (k) {
                            case 0:
                                if (i == j) {
                                    AssertEqual(t.GetIntersect(u), u);
                                    AssertEqual(u.GetIntersect(t), u);
                                }
                                else {
                                    AssertEqual(t.GetIntersect(u), new Interval<Address>());
                                    AssertEqual(u.GetIntersect(t), new Interval<Address>());
                                }
                                break;
                            default:
                                if (j >= i && j - i <= k) { //is in range
                                    AssertEqual(t.GetIntersect(u), u);
                                    AssertEqual(u.GetIntersect(t), u);
                                }
                                else {
                                    AssertEqual(t.GetIntersect(u), new Interval<Address>());
                                    AssertEqual(u.GetIntersect(t), new Interval<Address>());
                                }
                                break;
                        }
                    }
                }
            }

            // The intersection must equal the set of values shared by both arrays, in either
            // order, and must not change either input.
            DeepTest(2, delegate (Interval<Address> t2, Interval<Address> u2, byte[] dl, byte[] dl2) {
                Interval<Address>
                    t3 = new Interval<Address>(t2),
                    u3 = new Interval<Address>(u2),
                    v = new Interval<Address>();
                
                foreach (byte b in dl) {
                    if (dl2.Contains(b)) {
                        v.AddInterval(new Interval<Address>(new Address(0x8000, b), new Address(0xFFFF, b)));
                    }
                }
                AssertEqual(t2.GetIntersect(u2), v);
                AssertEqual(u2.GetIntersect(t2), v);
                AssertEqual(t2, t3);
                AssertEqual(u2, u3);
            });


            // The start is the lowest value present, since ranges are kept in ascending order.
            GetStart:
            AssertNull(new Interval<Address>().GetStart());
            for (byte i = 0x80; i < 0x90; i++) {
                AssertEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).GetStart(), new Address(0x8000, i));

                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        t.AddInterval(new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));

                        if (i <= j) {
                            AssertEqual(t.GetStart(), new Address(0x8000, i));
                        }
                        else {
                            AssertEqual(t.GetStart(), new Address(0x8000, j));
                        }

                    }
                }
            }

            GetEnd:
            AssertNull(new Interval<Address>().GetEnd());
            for (byte i = 0x80; i < 0x90; i++) {
                AssertEqual(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).GetEnd(), new Address(0xFFFF, i));

                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        t.AddInterval(new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));

                        // When j is below i, j − i is negative and passes this test too, so the
                        // expected end is the larger of i + k and j.
                        if (j - i <= k) {
                            AssertEqual(t.GetEnd(), new Address(0xFFFF, (byte)(i + k)));
                        }
                        else {
                            AssertEqual(t.GetEnd(), new Address(0xFFFF, j));
                        }

                    }
                }
            }

            // Size counts covered positions: an overlapping j adds nothing, while a touching or
            // separate j adds one more range of 0x8000.
            GetSize:
            AssertTrue(new Interval<Address>().GetSize() == 0);
            for (byte i = 0x80; i < 0x90; i++) {
                AssertTrue(new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, i)).GetSize() == 0x8000);
                
                for (byte j = 0x80; j < 0x90; j++) {
                    for (int k = 0; k < 3; k++) {
                        t = new Interval<Address>(new Address(0x8000, i), new Address(0xFFFF, (byte)(i + k)));
                        t.AddInterval(new Interval<Address>(new Address(0x8000, j), new Address(0xFFFF, j)));

                        if (j >= i && j - i <= k) {
                            AssertTrue(t.GetSize() == 0x8000 * (k + 1));
                        }
                        else {
                            AssertTrue(t.GetSize() == 0x8000 * (k + 2));
                        }

                    }
                }
            }

            // Reached only if no assertion threw.
            Logger.info("Interval Test Success");
        }

        /// <summary>
        /// Ties return the first argument, and Min does the same.
        /// </summary>
        private T Max(T adr1, T adr2) {
            return adr1.CompareTo(adr2) >= 0 ? adr1 : adr2;
        }

        private T Min(T adr1, T adr2) {
            return adr1.CompareTo(adr2) <= 0 ? adr1 : adr2;
        }

        public Interval() { }

        /// <summary>
        /// A start after the end leaves the node empty without throwing.
        /// </summary>
        public Interval(T Start, T End) {
            if (Start.CompareTo(End) <= 0) {
                this.start = Start;
                this.end = End;
                this.empty = false;
            }
        }

        /// <summary>
        /// Copies the whole chain node by node, so later edits to either set do not change the
        /// other's nodes; the linking step of AddInterval relies on this to move the head's range
        /// into a new second node.
        /// </summary>
        public Interval(Interval<T> interval) {
            this.start = interval.start;
            this.end = interval.end;
            this.empty = interval.empty;
            if (interval.next != null) { this.next = new Interval<T>(interval.next); }
        }

        /// <summary>
        /// Takes arrays in the shape ToList produces, with [0] as start and [1] as end. Each pair
        /// goes through AddInterval, so inverted pairs are dropped and overlapping pairs merge.
        /// </summary>
        public Interval(List<T[]> intervals) {
            foreach (T[] a in intervals) {
                this.AddInterval(a[0], a[1]);
            }
        }

        public bool IsEmpty() {
            return empty;
        }

        /// <summary>
        /// Compares range by range along both chains, and treats an empty next node the same as no
        /// next node.
        /// </summary>
        public override bool Equals(Object o) {
            if (o == null) { return false;  }
            if (!(o is Interval<T>)) { return false;  }
            Interval<T> t = (Interval<T>) o;
            if (this.IsEmpty()) { return t.IsEmpty();  }
            if (!this.start.Equals(t.start) || !this.end.Equals(t.end)) { return false; }
            if (next == null || next.IsEmpty()) { return t.next == null || t.next.IsEmpty(); }
            return next.Equals(t.next);
        }

        /// <summary>
        /// Runs after this range's end grows, absorbing following ranges that overlap or touch it.
        /// A range that ends inside the grown range is dropped and the check repeats on the one
        /// after it. A range reaching further sets the new end and stops the merge, because the
        /// chain order guarantees the range after it is clear. With integer positions and ranges
        /// [10,20], [22,25], [30,40], growing the end to 35 drops [22,25] and then absorbs [30,40],
        /// leaving [10,40].
        /// </summary>
        private void MergeInterval() { //merges the next interval if necessary
            if (next != null && end.Add(1).CompareTo(next.start) >= 0) {
                if (end.CompareTo(next.end) > 0) {
                    next = next.next;
                    MergeInterval();
                }
                else {
                    end = next.end;
                    next = next.next;
                }
            }
        }

        /**
         * Adds a set of intervals.
         */

        public bool AddInterval(T Start, T End) {
            // Inserts one range while keeping order and merging. A false result comes only from an
            // inverted range or from a range already inside the first node whose range reaches it;
            // when the work is passed on to a later node, this node returns true.
            if (Start.CompareTo(End) > 0) { return false; }
            if (IsEmpty()) {
                this.start = Start;
                this.end = End;
                this.empty = false;
            }
            else if (this.start.CompareTo(Start) > 0) { //prepend
                // The new range ends at or just before this range, as with [5,9] against [10,20],
                // so the two join into one range starting at Start. An end reaching past this
                // range's end may swallow later ranges, which MergeInterval handles.
                if (this.start.CompareTo(End.Add(1)) <= 0) { //combine single
                    this.start = Start;
                    if (this.end.CompareTo(End) >= 0) {
                        this.start = Start; 
                    }
                    else {
                        this.start = Start;
                        this.end = End;
                        MergeInterval();
                    }
                }
                else { //link
                    // The head must stay the same object, so its current chain moves into a new
                    // second node and the head takes the new, lower range.
                    this.next = new Interval<T>(this);
                    this.start = Start;
                    this.end = End;
                }
            }
            else if (this.end.Add(1).CompareTo(Start) >= 0) { //overlaps, merge
                // Start falls within or just after this range. If the new end is no further, the
                // set already covers it and nothing changes.
                if (this.end.CompareTo(End) >= 0) {
                    return false;
                }
                else {
                    this.end = End;
                    MergeInterval();
                }
            }
            else if (this.next == null) { 
                // The range lies beyond every existing one, so it becomes the new tail.
                this.next = new Interval<T>(Start, End);
            }
            else {
                // The range lies past this one; a later node places it, possibly before its own
                // range.
                this.next.AddInterval(Start, End);
            }

            return true;
        }

        /// <summary>
        /// The end is Start.Add(length − 1); a length of 0 asks Add for −1, an end before Start,
        /// which the main overload rejects.
        /// </summary>
        public bool AddInterval(T Start, uint length) {
            return AddInterval(Start, Start.Add(((int)length) - 1));
        }

        /// <summary>
        /// Adds each range of the argument in turn and returns true if any of those calls returned
        /// true.
        /// </summary>
        public bool AddInterval(Interval<T> interval) {
            if (interval == null || interval.IsEmpty()) { return false;  }
            bool hasEffect = false;
            hasEffect |= AddInterval(interval.start, interval.end);
            if (interval.next != null) { hasEffect |= AddInterval(interval.next); }
            return hasEffect;
        }

        /// <summary>
        /// Cuts [Start, End] out of the chain from this node on. An inverted range changes nothing
        /// and returns IsEmpty(). A false result also means this node's whole range was removed and
        /// it had no next node, so the set is now empty.
        /// </summary>
        public bool RemoveInterval(T Start, T End) {
            if (Start.CompareTo(End) > 0) { return IsEmpty(); } //shouldn't do anything
            if (IsEmpty()) { return false; }
            // The removal begins at or before this range. If it also ends before this range
            // starts, nothing here or later is affected, because later ranges lie higher still.
            if (this.start.CompareTo(Start) >= 0) {
                if (this.start.CompareTo(End) <= 0) { //overlaps
                    this.start = Start; //set begin
                    // The removal ends inside this range, so only the front is trimmed and the
                    // range resumes at End.Add(1).
                    if (this.end.CompareTo(End) > 0) { //skip
                        this.start = End.Add(1);
                    }
                    else { //collapse
                        if (next == null) {
                            this.empty = true;
                            return false;
                        }
                        else {
                            // This whole range is removed, so the next range moves into this node
                            // to keep the head object. The removal runs again because it may also
                            // cover that range.
                            this.start = next.start;
                            this.end = next.end;
                            this.next = this.next.next;
                            RemoveInterval(Start, End);
                        }
                    }
                }
            }
            else if (this.end.CompareTo(Start) >= 0) {
                // The removal starts inside this range and ends before its end, so the range
                // splits into [start, Start − 1] and a new node [End + 1, old end].
                if (this.end.CompareTo(End) > 0) { //split
                    Interval<T> u = new Interval<T>(End.Add(1), this.end);
                    u.next = this.next;
                    this.next = u;
                    this.end = Start.Add(-1);
                } 
                else { //shrink
                    // The removal starts inside this range and runs past its end, so the range is
                    // cut back, and later ranges may lose their front or vanish too.
                    this.end = Start.Add(-1);
                    if (this.next != null) {
                        this.next.RemoveInterval(Start, End);
                    }
                }
            }
            else if (this.next != null) {
                this.next.RemoveInterval(Start, End);
            }
            // A later node can empty itself only when it has no successor. Unlinking it keeps
            // GetEnd and ToString from reading its old bounds.
            if (this.next != null && this.next.IsEmpty()) { this.next = null; } //drop an emptied last piece

            return true;
        }

        public bool RemoveInterval(T Start, uint length) {
            return RemoveInterval(Start, Start.Add((int) length));
        }

        /// <summary>
        /// Removes each range of the argument, then reports whether anything of this set remains:
        /// true means it is now empty.
        /// </summary>
        public bool RemoveInterval(Interval<T> interval) {
            if (interval != null && !interval.IsEmpty()) {
                RemoveInterval(interval.start, interval.end);
                if (interval.next != null) { RemoveInterval(interval.next); }
            }
            return IsEmpty();
        }

        /// <summary>
        /// First fit: returns the first position of a block of length positions and removes that
        /// block from the set. The block comes from the lowest range holding at least length
        /// positions. With a range of 0x1000 positions starting at p, Allocate(0x100) returns p and
        /// the range then starts at p.Add(0x100).
        /// </summary>
        public T Allocate(uint length) {
            // A zero length allocates nothing and returns null, the default for a class type.
            if (length == 0) { return default(T); }
            if (IsEmpty()) { throw new OutOfMemoryException("Not enough space in ROM"); }
            // The int range size and uint length are compared as long values. An exact fit
            // consumes the whole range, pulling the next range into this node or marking the node
            // empty.
            if (end.Diff(start) + 1 == length) {
                T t = start;
                if (next == null) {
                    this.empty = true;
                }
                else {
                    start = next.start;
                    end = next.end;
                    next = next.next;
                }
                return t;
            }
            // A larger range gives up its front positions, and start moves past the block.
            if (end.Diff(start) + 1 > length) {
                T t = start;
                start = start.Add((int) length);
                return t;
            }
            // This range is too small and none follows, so no range in the chain can hold the
            // block.
            if (next == null) { throw new OutOfMemoryException("Not enough space in ROM");  }
            T a = next.Allocate(length);
            // The next node may have used up its last range in the recursive call, so it is
            // unlinked to keep the chain free of empty nodes.
            if (next.IsEmpty()) { next = null; } //drop an emptied last piece
            return a;
        }

        /// <summary>
        /// Lists ranges in ascending order as [start, end] pairs, in the form the List constructor
        /// accepts.
        /// </summary>
        public List<T[]> ToList() {
            List<T[]> list = new List<T[]>();
            if (this.IsEmpty()) { return list;  }
            list.Add(new T[] {start, end});
            if (next != null) { list.AddRange(next.ToList());  }
            return list;
        }

        /// <summary>
        /// The head holds the lowest range, so its start is the lowest position. A newly built
        /// empty set returns null.
        /// </summary>
        public T GetStart() {
            return start;
        }

        /// <summary>
        /// The last node holds the highest range, so the call follows next to the tail.
        /// </summary>
        public T GetEnd() {
            return (next != null) ? next.GetEnd() : end;
        }

        public bool Contains(T adr) {
            if (this.IsEmpty()) { return false; }
            // Ranges ascend, so a position below this range's start cannot lie in any later range
            // either.
            if (adr.CompareTo(start) < 0) { return false; }
            if (adr.CompareTo(end) <= 0) { return true; }
            return (next == null) ? false : next.Contains(adr);
        }

        /// <summary>
        /// Adds end.Diff(start) + 1 for each range. The tests expect one range from Address(0x8000,
        /// v) to Address(0xFFFF, v) to count 0x8000.
        /// </summary>
        public uint GetSize() {
            if (IsEmpty()) { return 0; }
            return (next == null) ? ((uint) (end.Diff(start) + 1)) : ((uint) (end.Diff(start) + 1)) + next.GetSize();
        }

        /// <summary>
        /// Calls func with each range's start and end, lowest range first; an empty set makes no
        /// calls.
        /// </summary>
        public void Fold(Action<T, T> func) {
            if (IsEmpty()) { return; }
            func(start, end);
            if (next != null) { next.Fold(func);  }
        }

        /// <summary>
        /// Formats as "[s,e], [s,e]" in ascending order, or "[]" for an empty set.
        /// </summary>
        public override string ToString() {
            if (IsEmpty()) { return "[]"; }
            if (next == null) {
                return "[" + start.ToString() + "," + end.ToString() + "]";
            }
            return "[" + start.ToString() + "," + end.ToString() + "], " + next.ToString();
        }

        /// <summary>
        /// Tests the size positions starting at adr, up to adr.Add(size − 1); a size of 0
        /// intersects nothing.
        /// </summary>
        public bool IsIntersect(T adr, ushort size) {
            if (size == 0) { return false; }
            return this.IsIntersect(new Interval<T>(adr, adr.Add(size - 1)));
        }

        /// <summary>
        /// An inverted range intersects nothing.
        /// </summary>
        public bool IsIntersect(T start, T end) {
            if (start.CompareTo(end) > 0) { return false; }
            return IsIntersect(new Interval<T>(start, end));
        }

        /// <summary>
        /// Walks both sorted chains together, like a merge. Whichever range lies wholly below the
        /// other is skipped by moving to its successor, and the first pair of ranges that are not
        /// disjoint proves an intersection.
        /// </summary>
        public bool IsIntersect(Interval<T> interval) {
            if (IsEmpty() || interval == null || interval.IsEmpty()) { return false;  }
            if (end.CompareTo(interval.start) < 0) {
                return (next == null) ? false : next.IsIntersect(interval);
            }
            if (start.CompareTo(interval.end) > 0) {
                return (interval.next == null) ? false : IsIntersect(interval.next);
            }
            return true;
        }

        /// <summary>
        /// Builds a new set without changing either input. The ordering checks match IsIntersect.
        /// Once two ranges overlap, their shared part runs from the larger start to the smaller
        /// end, so [10,20] with [15,30] gives [15,20].
        /// </summary>
        public Interval<T> GetIntersect(Interval<T> interval) {
            if (IsEmpty() || interval == null || interval.IsEmpty()) { return new Interval<T>();  }
            if (end.CompareTo(interval.start) < 0) {
                return (next == null) ? new Interval<T>() : next.GetIntersect(interval);
            }
            if (start.CompareTo(interval.end) > 0) {
                return (interval.next == null) ? new Interval<T>() : GetIntersect(interval.next);
            }
            Interval<T> u = new Interval<T>(Max(this.start, interval.start), Min(this.end, interval.end));
            // The rest of each chain may still overlap the other's ranges. Both recursive results
            // are added to u, and AddInterval merges any range found along both paths.
            if (this.next != null) { u.AddInterval(this.next.GetIntersect(interval)); }
            if (interval.next != null) { u.AddInterval(this.GetIntersect(interval.next)); }
            return u;
        }

        /// <summary>
        /// True only when every range of the argument lies inside a single range of this set.
        /// Because this set's ranges never touch, a range spanning two of them is never covered. An
        /// empty argument or null gives false.
        /// </summary>
        public bool Contains(Interval<T> interval) {
            if (IsEmpty() || interval == null || interval.IsEmpty()) { return false;  }
            if (end.CompareTo(interval.start) < 0) {
                return (next == null) ? false : next.Contains(interval);
            }
            if (start.CompareTo(interval.end) > 0) { //the interval's first piece lies before this piece, uncovered
                return false;
            }
            // The remaining ranges of the argument are checked from this node on, since they lie
            // above the one just matched.
            return start.CompareTo(interval.start) <= 0 && end.CompareTo(interval.end) >= 0 && (interval.next == null || Contains(interval.next));
        }
    }

    /// <summary>
    /// Exception that only carries a message, passed to the base Exception; ASMComplexityException
    /// below has the same shape.
    /// </summary>
    public class ASMParseException : Exception {
        public ASMParseException(string e) : base(e) { }
    }

    public class ASMComplexityException : Exception {
        public ASMComplexityException(string e) : base(e) { }
    }
}
