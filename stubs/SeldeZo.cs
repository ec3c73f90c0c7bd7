// Stand-in for SeldeZo (outside code, the ad service): it lists no apps to advertise; only a
// test adds one.
using System.Collections;

public class SeldeZo
{
	static SeldeZo s_shared = new SeldeZo();

	public ArrayList m_apps = new ArrayList();

	public static SeldeZo SharedSeldeZo() { return s_shared; }
}
