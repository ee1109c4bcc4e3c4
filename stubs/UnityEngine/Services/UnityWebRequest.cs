// Stand-in for the UnityEngine.Networking namespace: DataManager imports it and uses none of its members.
namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
	}
}
