// Stand-in for the Windows Script Runtime's COM class "Scripting.Dictionary": what winfire builds
// a rule's Interfaces array with.
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.InteropServices;

namespace Scripting {

[ProgId("Scripting.Dictionary")]
public sealed class Dictionary {
  private readonly OrderedDictionary entries = new OrderedDictionary();

  public void Add(object key, object item) {
    entries.Add(key, item);
  }

  // The items in the order added.
  public object[] Items() {
    return entries.Values.Cast<object>().ToArray();
  }
}

}
