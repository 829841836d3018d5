// Stand-in for the Windows Shell's COM server "Shell.Application", which winfire lists the
// "Network Connections" folder with. Only that folder is there: its items are this machine's
// network interfaces.
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Shell32 {

[ProgId("Shell.Application")]
public sealed class Shell {
  private const int NetworkConnections = 0x31;

  public Folder Namespace(object folder) {
    // Other folders give null here, unlike Windows.
    return Microsoft.JScript.Convert.ToNumber(folder) == NetworkConnections ? new Folder() : null;
  }
}

public sealed class Folder {
  public FolderItem[] Items() {
    return NetworkInterface.GetAllNetworkInterfaces().Select(adapter => new FolderItem(adapter.Name)).ToArray();
  }
}

public sealed class FolderItem {
  internal FolderItem(string name) { Name = name; }

  public string Name { get; }
}

}
