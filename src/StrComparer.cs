/*
 * Orders strings alphabetically ignoring case; "abc" and "ABC" compare equal.
 */
using System.Collections;
using System.Collections.Generic;

public class StrComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        return string.Compare(x, y, true);
    }
}
