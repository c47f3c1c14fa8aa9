using System;
using System.Text;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Library
{
    // Dictionary of cells with borders, hence multiple calls with same col and row position merges them into one border entry.
    public class CellBorderCollection : Dictionary<long, CellBorder>
    {
        public Dictionary<string, int> BorderStyles { get; set; }
        public Dictionary<string, int> BorderSets { get; set; }
        
        public CellBorderCollection() 
        {            
            BorderStyles = new Dictionary<string, int>();
            BorderSets = new Dictionary<string, int>();
        }

        public void AddOrMergeBorder(CellBorder cb)
        {
            // A key of Row * 16384 + Col gives each cell a unique key while Col stays below 16384,
            // the Excel column count; e.g. row 2, col 5 gives 32773.
            long RowCol = (cb.Col + (cb.Row * 16384L));

            CellBorder CBexisting;
            if (TryGetValue(RowCol, out CBexisting))
            {
                // Merging only ever adds borders. Left and Right are ORed, and Top and Bottom
                // follow the rule below.
                if (cb.Left == true) CBexisting.Left = true;
                
                if (cb.Top > 0)
                {
                    // Weight 1 always wins; any other weight is taken only if no border was there,
                    // so an existing weight is never replaced by a different non-1 one.
                    if (cb.Top == 1) { CBexisting.Top = 1; } else if (CBexisting.Top == 0) CBexisting.Top = cb.Top; // i.e. don't downgrade values
                }
                
                if (cb.Right == true) CBexisting.Right = true;
                
                if (cb.Bottom > 0)
                {
                    // The returns here exit early, but they are the last step, so behaviour is the
                    // same as falling through.
                    if (cb.Bottom == 1) { CBexisting.Bottom = 1; return; } else if (CBexisting.Bottom == 0) { CBexisting.Bottom = cb.Bottom; return; } // i.e. don't downgrade values
                }
            }
            else
                Add(RowCol, cb);
        }

        /// <summary>
        /// Returns cb itself after changing it (a class, so no copy is made). Sides are taken from
        /// matching neighbours already in the collection; the result is not added.
        /// </summary>
        public CellBorder AddAdjacentBorders(CellBorder cb)
        {
            CellBorder cbNew = cb;

            // Check cell to the left exists, and if so check if it has a right border and if so add a left border to this cell.
            long RowCol = cb.Col - 1L + cb.Row * 16384L;
            CellBorder cbExisting;
            if (TryGetValue(RowCol, out cbExisting) == true && cbExisting.Right)
            {
                cbNew.Left = true;
            }

            // Check cell to the right exists, and if so check if it has a left border and if so add a right border to this cell.
            RowCol = cb.Col + 1L + cb.Row * 16384L;
            if (TryGetValue(RowCol, out cbExisting) == true && cbExisting.Left)
            {
                cbNew.Right = true;
            }

            // Check cell above exists, and if so check if it has a bottom border and if so add a top border to this cell.
            RowCol = cb.Col +((cb.Row-1L) * 16384L);            
            if (TryGetValue(RowCol, out cbExisting) && cbExisting.Bottom > 0)
            {
                // Weight 1 from the neighbour overrides, otherwise its weight is copied unless
                // this cell already has 1.
                if (cbExisting.Bottom == 1) { cbNew.Top = 1; } else if (cbNew.Top != 1) { cbNew.Top = cbExisting.Bottom; } // i.e. don't downgrade values
            }

            // Check cell below exists, and if so check if it has a top border and if so add a bottom border to this cell.
            RowCol = cb.Col +((cb.Row+1L) * 16384L);            
            if (TryGetValue(RowCol, out cbExisting) && cbExisting.Top > 0)
            {
                if (cbExisting.Top == 1) { cbNew.Bottom = 1; } else if (cbNew.Bottom != 1) { cbNew.Bottom = cbExisting.Top; }// i.e. don't downgrade values
            }

            return cbNew;
        }

        public void AddRightAndLeftBorders(int Row, int ColFirst, int ColLast)
        {            
            // Only the first column gets a left edge and only the last a right edge; cells between
            // are untouched.
            AddOrMergeBorder(new CellBorder(ColFirst, Row, true, 0, false, 0));
            AddOrMergeBorder(new CellBorder(ColLast,  Row, false, 0, true, 0));
        }

        public void AddRightBorders(ExcelTableInfo Xti)
        {            
            foreach (int iBorder in Xti.RightBorders)
                AddOrMergeBorder(new CellBorder(iBorder, Xti.RowsSoFar, false, 0, true, 0));
        }

        public void AddRightMostBorder(ExcelTableInfo Xti)
        {            
            AddOrMergeBorder(new CellBorder(Xti.RightMostBorder, Xti.RowsSoFar, false, 0, true, 0));
        }

        public void AddTableTopBorder(int Row, int ColStart, int ColEnd)
        {            
            for (int col = ColStart;col <= ColEnd; col++) AddOrMergeBorder(new CellBorder(col, Row, false, 1, false, 0));
        }

        public void AddBorderBetweenRows(int Row, int ColStart, int ColEnd)
        {
            // Weight 2 merged onto a cell whose top is already 1 leaves it at 1, because 1 always
            // wins.
            for (int col = ColStart; col <= ColEnd; col++) AddOrMergeBorder(new CellBorder(col, Row, false, 2, false, 0));
        }

        public void AddTableBottomBorder(int Row, int ColStart, int ColEnd)
        {
            for (int col = ColStart;col <= ColEnd; col++) AddOrMergeBorder(new CellBorder(col, Row, false, 0, false, 1));
        }
    }

    public class CellBorder : IComparable
    {
        public int Col { get; set; }
        public int Row { get; set; }
        /// <summary>
        /// The merge rules treat 1 as dominant rather than ordering weights by thickness.
        /// </summary>
        public int Top { get; set; } // Set to values 1 to 3 the thinner to thicker the border, 0 == none
        public int Bottom { get; set; } // Set to values 1 to 3 the thinner to thicker the border, 0 == none
        public bool Left { get; set; }
        public bool Right { get; set; }
        
        public CellBorder()
        { 
        }

        public CellBorder(int ColIn, int RowIn)
        {
            Col = ColIn;
            Row = RowIn;
        }

        public CellBorder(bool LeftNew, int TopNew, bool RightNew, int bottomNew)
        { 
            Left = LeftNew;
            Top = TopNew;
            Right = RightNew;
            Bottom = bottomNew;
        }

        public CellBorder(int ColIn, int RowIn, bool LeftNew, int TopNew, bool RightNew, int bottomNew)
        {
            Col = ColIn;
            Row = RowIn;
            Left = LeftNew;
            Top = TopNew;
            Right = RightNew;
            Bottom = bottomNew;
        }

        public string GetBorderAsString()
        {
            StringBuilder sb = new StringBuilder();
            if(Left) sb.Append('L');
            if(Top > 0){sb.Append('T'); sb.Append(Top.ToString());}
            if(Right) sb.Append('R');
            if(Bottom > 0){sb.Append('B');sb.Append(Bottom.ToString());}
            return sb.ToString();
        }

        public override int GetHashCode()
        {
            // Row * Col hashes, for example, (2,3) and (3,2) alike. This is consistent with
            // Equals, which compares Row and Col only, so it stays correct.
            return ((long)Row * (long)Col).GetHashCode();
        }

        public override bool Equals(object obj)
        {            
            // A non-CellBorder argument throws InvalidCastException here, and a null one throws
            // NullReferenceException on the next line.
            CellBorder cb = (CellBorder)obj;
            if(Row == cb.Row && Col == cb.Col) return true; else return false;
        }

        // Following IComparable seems to give the order with which the cell borders will progress through a calling foreach enumerator
        // i.e. IOW native official Row order is overridden to initially go along each Col, then down to next Row and so on.
        int IComparable.CompareTo(object obj)
        {
            // Sort order is by row, then by column, matching the row-major order of the keys built
            // above.
            CellBorder cb = (CellBorder)obj;

            if (Row > cb.Row) return 1;
            if (Row < cb.Row) return -1;
            if (Col > cb.Col) return 1;
            if (Col < cb.Col) return -1;
           
            // equal
            return 0;
        }
    }
    
}
