/*
 * One tutorial: its id, name and text lines, in list order.
 */
using System.Collections.Generic;

public class Tutorial
{
    public string tutID;
    public string tutName;
    public List<string> listText = new List<string>();
}
