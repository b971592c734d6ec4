/*
 * Holds a fixed table of slide sequences for room grids from 1×1 to 6×4 and turns a chosen
 * sequence into SildeData records. The constructor fills the table through InitSildeData, so both
 * GetSlide overloads read a finished table. One overload picks a sequence at random and reports
 * its index through an out parameter. The other takes that index from the caller. Each table
 * string has three comma-separated fields, parsed in order into roomNumber, slideDirection and
 * waitFrame.
 */
using UnityEngine;

public class SlideRooms
{
    /// <summary>
    /// Indexed as [width - 1, height - 1], so widths run 1 to 6 and heights 1 to 4. Each cell holds
    /// the alternative sequences for that size, and each sequence holds one "room,direction,wait"
    /// string per room, width × height strings in all (24 for 6×4).
    /// </summary>
    private string[,][][] slideArray = new string[6, 4][][];


    public SlideRooms()
    {
        // Fills all 24 size cells before any GetSlide call can read them.
        InitSildeData();
    }

    /// <summary>
    /// Converts the 1-based size to table indices, so a width above 6, a height above 4, or either
    /// below 1 throws IndexOutOfRangeException. Example: GetSlide(2, 3, out t) reads cell [1, 2];
    /// if t comes out 0, its first entry "5,R,1" becomes roomNumber 5, slideDirection "R",
    /// waitFrame 1.
    /// </summary>
    public SildeData[] GetSlide(int width, int hegint, out int getSlideType)
    {
        int w = width - 1;
        int h = hegint - 1;
        // A new generator is seeded from the clock's tick count, cast to int, on every call.
        System.Random r = new System.Random((int)System.DateTime.Now.Ticks);
        // Next's upper bound is exclusive, so with two sequences per cell the index is 0 or 1. It
        // is handed back to the caller so the same sequence can be asked for again through the
        // other overload.
        getSlideType = r.Next(0, slideArray[w, h].Length);
        string[] slideData = slideArray[w, h][getSlideType];
        SildeData[] returnData = new SildeData[slideData.Length];
        for (int i = 0; i < slideData.Length; i++)
        {
            // Every table entry has three fields; an entry with fewer would make data[1] or
            // data[2] throw.
            string[] data = slideData[i].Split(',');
            returnData[i].roomNumber = 0;
            // TryParse writes 0 when the text is not a number, so a bad field gives roomNumber 0
            // instead of an exception.
            int.TryParse(data[0], out returnData[i].roomNumber);
            // The direction letter is kept as the raw string from the table.
            returnData[i].slideDirection = data[1];
            returnData[i].waitFrame = 0;
            int.TryParse(data[2], out returnData[i].waitFrame);
        }

        return returnData;
    }

    /// <summary>
    /// Uses the same parsing as the random overload, but the caller supplies the sequence index.
    /// For the shown table slideType must be 0 or 1, or the jagged lookup throws
    /// IndexOutOfRangeException.
    /// </summary>
    public SildeData[] GetSlide(int width, int hegint, int slideType)
    {
        int w = width - 1;
        int h = hegint - 1;
        string[] slideData = slideArray[w, h][slideType];
        SildeData[] returnData = new SildeData[slideData.Length];
        for (int i = 0; i < slideData.Length; i++)
        {
            string[] data = slideData[i].Split(',');
            returnData[i].roomNumber = 0;
            int.TryParse(data[0], out returnData[i].roomNumber);
            returnData[i].slideDirection = data[1];
            returnData[i].waitFrame = 0;
            int.TryParse(data[2], out returnData[i].waitFrame);
        }

        return returnData;
    }


    /// <summary>
    /// Every size from 1×1 to 6×4 gets exactly two sequences. The first number in each header is
    /// the width (first index) and the second the height, so "1*2" is stored at [0, 1].
    /// </summary>
    private void InitSildeData()
    {
        /********************************************
         * 1*1
         */
        slideArray[0, 0] = new string[2][];
        // A 1×1 grid has one room, so each sequence is a single entry, and the two differ only in
        // the direction letter.
        slideArray[0, 0][0] = new string[1] { "1,D,5" };
        slideArray[0, 0][1] = new string[1] { "1,U,5" };

        /********************************************
         * 1*2
         */
        slideArray[0, 1] = new string[2][];
        slideArray[0, 1][0] = new string[2] { "2,D,1", "1,U,1" };
        slideArray[0, 1][1] = new string[2] { "2,R,1", "1,L,1" };

        /********************************************
         * 1*3
         */
        slideArray[0, 2] = new string[2][];
        slideArray[0, 2][0] = new string[3] { "3,D,1", "1,U,5", "2,R,1" };
        slideArray[0, 2][1] = new string[3] { "1,L,5", "2,R,5", "3,L,5" };

        /********************************************
         * 1*4
         */
        slideArray[0, 3] = new string[2][];
        slideArray[0, 3][0] = new string[4] { "4,D,1", "1,U,5", "3,R,1", "2,L,5" };
        slideArray[0, 3][1] = new string[4] { "4,R,5", "3,L,5", "2,R,5", "1,L,5" };

        /********************************************
        * 2*1
        */
        slideArray[1, 0] = new string[2][];
        slideArray[1, 0][0] = new string[2] { "1,D,1", "2,L,1" };
        slideArray[1, 0][1] = new string[2] { "1,R,1", "2,L,1" };

        /********************************************
         * 2*2
         */
        slideArray[1, 1] = new string[2][];
        slideArray[1, 1][0] = new string[4] { "3,R,5", "4,D,5", "2,L,5", "1,U,5" };
        // The third field, here 1 or 5, is parsed into waitFrame and can differ from entry to
        // entry within one sequence.
        slideArray[1, 1][1] = new string[4] { "4,D,1", "2,U,5", "3,D,1", "1,U,1" };

        /********************************************
         * 2*3
         */
        slideArray[1, 2] = new string[2][];
        slideArray[1, 2][0] = new string[6] { "5,R,1", "3,R,1", "1,R,5", "2,L,1", "4,L,1", "6,L,1" };
        slideArray[1, 2][1] = new string[6] { "1,R,1", "2,L,5", "3,R,1", "4,L,5", "5,R,1", "6,L,1" };

        /********************************************
         * 2*4
         */
        slideArray[1, 3] = new string[2][];
        slideArray[1, 3][0] = new string[8] { "2,U,5", "1,U,5", "3,R,5", "5,R,5", "7,D,5", "8,D,5", "6,L,5", "4,L,5" };
        slideArray[1, 3][1] = new string[8] { "1,R,1", "2,L,5", "3,R,1", "4,L,5", "5,R,1", "6,L,5", "7,R,1", "8,L,5" };

        /********************************************
         * 3*1
         */
        slideArray[2, 0] = new string[2][];
        slideArray[2, 0][0] = new string[3] { "1,D,5", "2,U,5", "3,D,5" };
        slideArray[2, 0][1] = new string[3] { "1,R,1", "3,L,5", "2,U,1" };
       

        /********************************************
         * 3*2
         */
        slideArray[2, 1] = new string[2][];
        slideArray[2, 1][0] = new string[6] { "4,D,1", "5,D,1", "6,D,5", "1,U,1", "2,U,1", "3,U,1" };
        slideArray[2, 1][1] = new string[6] { "4,R,5", "6,L,5", "1,R,5", "3,L,5", "5,D,5", "2,U,5" };

        /********************************************
         * 3*3
         */
        slideArray[2, 2] = new string[2][];
        slideArray[2, 2][0] = new string[9] { "5,U,5", "4,R,5", "7,R,5", "8,D,5", "9,D,5", "6,L,5", "3,L,5", "2,U,5", "1,U,5" };
        slideArray[2, 2][1] = new string[9] { "5,L,5", "8,R,5", "2,L,5", "1,R,5", "9,L,5", "7,R,5", "6,L,5", "4,R,5", "3,L,5" };
        
        /********************************************
         * 3*4
         */
        slideArray[2, 3] = new string[2][];
        slideArray[2, 3][0] = new string[12] { "8,L,5", "5,U,5", "4,R,5", "7,R,5", "10,D,5", "11,D,5", "12,D,5", "9,L,5", "6,L,5", "3,L,5", "2,U,5", "1,U,5" };
        slideArray[2, 3][1] = new string[12] { "8,D,5", "5,U,5", "7,R,1", "6,L,5", "4,R,1", "9,L,5", "10,D,1", "3,U,5", "1,U,1", "12,D,5", "11,D,5", "2,U,5" };

        /********************************************
         * 4*1
         */
        slideArray[3, 0] = new string[2][];
        slideArray[3, 0][0] = new string[4] { "1,R,1", "4,L,5", "2,D,5", "3,U,5" };
        slideArray[3, 0][1] = new string[4] { "1,D,5", "2,U,5", "3,D,5", "4,U,5" };
        
        /********************************************
         * 4*2
         */
        slideArray[3, 1] = new string[2][];
        slideArray[3, 1][0] = new string[8] { "5,R,1", "8,L,1", "1,R,1", "4,L,5", "6,D,1", "7,D,1", "2,U,1", "3,U,1" };
        slideArray[3, 1][1] = new string[8] { "1,U,1", "8,D,5", "2,U,1", "7,D,5", "3,U,1", "6,D,5", "4,U,1", "5,D,1" };

        /********************************************
         * 4*3
         */
        slideArray[3, 2] = new string[2][];
        // The last entry has a wait of 0, which parses to waitFrame 0 like any other number.
        slideArray[3, 2][0] = new string[12] { "2,R,1", "3,L,5", "6,R,1", "7,L,5", "10,R,1", "11,L,5", "1,R,1", "4,L,5", "5,R,1", "8,L,5", "9,R,1", "12,L,0" };
        slideArray[3, 2][1] = new string[12] { "7,U,5", "6,U,5", "5,R,5", "9,R,5", "10,D,5", "11,D,5", "12,L,5", "8,L,5", "4,L,5", "3,U,5", "2,U,5", "1,U,5" };
        
        /********************************************
         * 4*4
         */
        slideArray[3, 3] = new string[2][];
        // Both sequences for 4×4 are identical, so the random pick gives the same data either way.
        // The same holds for 5×3, 5×4 and 6×3.
        slideArray[3, 3][0] = new string[16] { "6,U,5", "7,L,5", "11,D,5", "10,R,5", "1,U,5", "4,L,5", "16,D,5", "13,R,5", "5,R,5", "3,U,5", "8,L,5", "14,D,5", "9,R,5", "2,U,5", "12,L,5", "15,D,5" };
        slideArray[3, 3][1] = new string[16] { "6,U,5", "7,L,5", "11,D,5", "10,R,5", "1,U,5", "4,L,5", "16,D,5", "13,R,5", "5,R,5", "3,U,5", "8,L,5", "14,D,5", "9,R,5", "2,U,5", "12,L,5", "15,D,5" };

        /********************************************
         * 5*1
         */
        slideArray[4, 0] = new string[2][];
        slideArray[4, 0][0] = new string[5] { "1,D,1", "3,D,1", "5,D,5", "2,U,1", "4,U,1" };
        slideArray[4, 0][1] = new string[5] { "5,U,5", "4,D,5", "3,U,5", "2,D,5", "1,U,5" };
        
        /********************************************
         * 5*2
         */
        slideArray[4, 1] = new string[2][];
        slideArray[4, 1][0] = new string[10] { "6,D,1", "1,U,5", "7,D,1", "2,U,5", "8,D,1", "3,U,5", "9,D,1", "4,U,5", "10,D,1", "5,U,5" };
        slideArray[4, 1][1] = new string[10] { "8,R,1", "3,L,5", "9,L,1", "2,R,5", "7,R,1", "4,L,5", "10,L,1", "6,R,5", "1,R,1", "5,L,5" };

        /********************************************
         * 5*3
         */
        slideArray[4, 2] = new string[2][];
        slideArray[4, 2][0] = new string[15] { "13,R,5", "8,L,5", "3,R,5", "14,L,5", "7,R,5", "4,L,5", "12,R,5", "9,L,5", "2,R,5", "15,L,5", "6,R,5", "5,L,5", "11,R,5", "10,L,5", "1,R,5" };
        slideArray[4, 2][1] = new string[15] { "13,R,5", "8,L,5", "3,R,5", "14,L,5", "7,R,5", "4,L,5", "12,R,5", "9,L,5", "2,R,5", "15,L,5", "6,R,5", "5,L,5", "11,R,5", "10,L,5", "1,R,5" };

        /********************************************
         * 5*4
         */
        slideArray[4, 3] = new string[2][];
        slideArray[4, 3][0] = new string[20] { "11,D,1", "6,U,5", "12,D,1", "7,U,5", "13,D,1", "8,U,5", "14,D,1", "9,U,5", "15,D,1", "10,U,5", "16,D,1", "1,U,5", "17,D,1", "2,U,5", "18,D,1", "3,U,5", "19,D,1", "4,U,5", "20,D,1", "5,U,5" };
        slideArray[4, 3][1] = new string[20] { "11,D,1", "6,U,5", "12,D,1", "7,U,5", "13,D,1", "8,U,5", "14,D,1", "9,U,5", "15,D,1", "10,U,5", "16,D,1", "1,U,5", "17,D,1", "2,U,5", "18,D,1", "3,U,5", "19,D,1", "4,U,5", "20,D,1", "5,U,5" };

        /********************************************
         * 6*1
         */
        slideArray[5, 0] = new string[2][];
        slideArray[5, 0][0] = new string[6] { "3,R,1", "4,L,5", "2,R,1", "5,L,5", "1,R,1", "6,L,5" };
        slideArray[5, 0][1] = new string[6] { "3,D,1", "4,U,5", "2,D,1", "5,U,5", "1,D,1", "6,U,5" };

        /********************************************
         * 6*2
         */
        slideArray[5, 1] = new string[2][];
        slideArray[5, 1][0] = new string[12] { "9,R,1", "4,L,5", "10,L,1", "3,R,5", "8,R,1", "12,L,5", "11,L,1", "2,R,5", "7,R,1", "5,L,5", "6,L,1", "1,R,5" };
        slideArray[5, 1][1] = new string[12] { "7,D,1", "1,U,5", "12,D,1", "6,U,5", "8,D,1", "2,U,5", "11,D,1", "5,U,5", "9,D,1", "3,U,5", "10,D,1", "4,U,5" };

        /********************************************
         * 6*3
         */
        slideArray[5, 2] = new string[2][];
        slideArray[5, 2][0] = new string[18] { "15,R,1", "9,R,1", "3,R,5", "16,L,1", "10,L,1", "4,L,5", "14,R,1", "8,R,1", "2,R,5", "17,L,1", "11,L,1", "5,L,5", "13,R,1", "7,R,1", "1,R,5", "18,L,1", "12,L,1", "6,L,5" };
        slideArray[5, 2][1] = new string[18] { "15,R,1", "9,R,1", "3,R,5", "16,L,1", "10,L,1", "4,L,5", "14,R,1", "8,R,1", "2,R,5", "17,L,1", "11,L,1", "5,L,5", "13,R,1", "7,R,1", "1,R,5", "18,L,1", "12,L,1", "6,L,5" };

        /********************************************
         * 6*4
         */
        slideArray[5, 3] = new string[2][];
        // Entry order becomes the order of the returned array. Here the room numbers cover 1 to 24
        // once each, one per room of the 6×4 grid, in both sequences.
        slideArray[5, 3][0] = new string[24] { "21,R,1", "15,R,1", "9,R,1", "3,R,5", "22,L,1", "16,L,1", "10,L,1", "4,L,5", "20,R,1", "14,R,1", "8,R,1", "2,R,5", "23,L,1", "17,L,1", "11,L,1", "5,L,5", "19,R,1", "13,R,1", "7,R,1", "1,R,5", "24,L,1", "18,L,1", "12,L,1", "6,L,5" };
        slideArray[5, 3][1] = new string[24] { "9,U,1", "10,L,1", "16,D,1", "15,R,1", "14,R,5", "8,R,5", "2,R,5", "3,U,5", "4,U,5", "5,U,5", "11,L,5", "17,L,5", "23,L,5", "22,D,5", "21,D,5", "20,D,5", "19,R,5", "13,R,1", "7,R,1", "1,R,1", "24,L,1", "18,L,1", "12,L,1", "6,L,5" };


    }
}
