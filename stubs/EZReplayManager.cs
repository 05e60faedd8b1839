// Stand-in for the EZReplayManager replay asset, which can't be had here: record() and stop()
// only switch its recording state. It captures nothing, as nothing in the project marks objects
// for it. See README.md.
using UnityEngine;

public class EZReplayManager : MonoBehaviour
{
	/// <summary>The component on the scene's "EZReplayManager" object.</summary>
	public static EZReplayManager get;

	public bool recording { get; private set; }

	void Awake()
	{
		get = this;
	}

	public void record()
	{
		recording = true;
	}

	public void stop()
	{
		recording = false;
	}
}
