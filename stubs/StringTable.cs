// Stand-in for the product's hidden string table, which is not part of this source. It holds no
// text and decodes nothing; only CallByNameLet and CallByNameSet call it, and nothing calls them.
using System;

namespace Brarevia.NetResize
{
    internal static class StringTable
    {
        internal static string Get(int iIndex)
        {
            throw new NotSupportedException();
        }
    }
}
