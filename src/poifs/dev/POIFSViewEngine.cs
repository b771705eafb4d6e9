/*
 * Turns a tree of POIFSViewable objects into a flat list of description strings in depth-first
 * order. Each node contributes its ShortDescription, then, when drilldown is set, the entries of
 * all its children, each one level deeper.
 */
using ValdeTra.poifs.filesystem;
using System;
using System.Collections.Generic;

namespace ValdeTra.poifs.dev
{
    class POIFSViewEngine
    {
        private static readonly String _EOL = System.Environment.NewLine;

        internal static Support.Collections.ArrayList inspectViewable(
            Object viewable, bool drilldown, int indentLevel, String indentString)
        {
            Support.Collections.ArrayList rval = new Support.Collections.ArrayList();
            if (viewable is POIFSViewable)
            {
                POIFSViewable v = (POIFSViewable)viewable;
                rval.Add(indent(indentLevel, indentString, v.ShortDescription));
                if (drilldown)
                {
                    // preferArray picks whether children come from ViewableArray or from
                    // ViewableIterator; either way they are visited in order and their lists
                    // appended.
                    if (v.preferArray())
                    {
                        Object[] data = v.ViewableArray;
                        for (int j = 0; j < data.Length; j++)
                        {
                            rval.AddRange(
                                inspectViewable(data[j], drilldown, indentLevel + 1,
                                                indentString));
                        }
                    }
                    else
                    {
                        IEnumerator<Object> iter = v.ViewableIterator;

                        while (iter.MoveNext())
                        {
                            rval.AddRange(
                                inspectViewable(iter.Current, drilldown, indentLevel + 1,
                                                indentString));
                        }
                    }
                }
            }
            else
            {
                // Anything that is not a POIFSViewable ends the recursion and adds its ToString
                // text; a null entry would throw here.
                rval.Add(indent(indentLevel, indentString, viewable.ToString()));
            }
            return rval;
        }

        private static String indent(int indentLevel, String indentString, String data)
        {
            return data;
        }
    }
}
