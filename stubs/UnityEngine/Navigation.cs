// Stand-in for the Unity engine's navigation namespace (UnityEngine.AI): only imported by the scripts, nothing called.
namespace UnityEngine.AI
{
	public partial class NavMeshAgent : Behaviour { }
}
