/*
 * Declares what an object exposes for viewing: its parts as an array or iterator, a preferArray
 * choice between them, and a short description.
 */
namespace ValdeTra.poifs.dev {

    using System;
    using System.Collections;
    using System.Collections.Generic;

    internal interface POIFSViewable {
	System.Object[] ViewableArray { get; }

	System.Collections.Generic.IEnumerator<Object> ViewableIterator { get; }

	bool preferArray();

	System.String ShortDescription { get; }
    }
}
