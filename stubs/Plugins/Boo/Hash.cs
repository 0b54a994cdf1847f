// Stand-in of the Boo runtime's Boo.Lang.Hash: a Hashtable.
using System.Collections;

namespace Boo.Lang
{
    public class Hash : Hashtable
    {
    }
}
