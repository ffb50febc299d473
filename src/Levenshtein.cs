/*
 * Computes an edit distance between two strings, scaled to a percentage of the longer string's
 * length, keeping only two rows of the usual dynamic-programming table; AndroidDeviceDetector
 * ranks device and GPU names with it.
 */
using System;

public class Levenshtein
{
	public static int Distance (string row, string col)
	{
	    int rowLen = row.Length;
	    int colLen = col.Length;
	
	    // An empty string against a non-empty one is entirely different; two empty strings match.
	    if (rowLen == 0 || colLen == 0)
	    {
	        return (rowLen == colLen) ? 0 : 100;
	    }
	
	    int[] prevRow = new int[rowLen + 1];
	    int[] curRow = new int[rowLen + 1];
	    for (int m = 1; m <= rowLen; m++)
	    {
	        prevRow[m] = m;
	    }
	
	    for (int j = 1; j <= colLen; j++)
	    {
	        curRow[0] = j;
	        char colChar = col[j - 1];
	
	        for (int m = 1; m <= rowLen; m++)
	        {
	            char rowChar = row[m - 1];
	            int cost;
	            if (rowChar == colChar)
	            {
	                cost = 0;
	            }
	            else
	            {
	                cost = 1;
	            }
	            int insertion = prevRow[m] + 1;
	            int deletion = curRow[m - 1] + 1;
	            int substitution = prevRow[m - 1] + cost;
	
	            if (deletion < insertion)
	            {
	                insertion = deletion;
	            }
	
	            if (substitution < insertion)
	            {
	                insertion = substitution;
	            }
	
	            curRow[m] = insertion;
	        }
	
	        // Swapping the arrays makes prevRow the row just finished without copying, so after
	        // the last column prevRow holds the final row.
	        int[] temp = prevRow;
	        prevRow = curRow;
	        curRow = temp;
	    }
		
		int divisor = Math.Max(rowLen, colLen);
	    // The raw distance never exceeds the longer length, so the result runs from 0 to 100; for
	    // example, kitten against sitting has distance 3 and longer length 7, giving 300 / 7 = 42
	    // by integer division.
	    return (100 * prevRow[rowLen]) / divisor;
	}
	
}
