// Stand-in for the DarkTonic MasterAudio plug-in: only its namespace is imported by the scripts.
namespace DarkTonic.MasterAudio
{
	public partial class MasterAudio { }
}
