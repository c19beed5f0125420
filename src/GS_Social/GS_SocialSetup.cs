/*
 * Holds two platform flags in a ScriptableObject and exposes a lazily created singleton: on first
 * use, Instance loads the SocialSetup asset from Resources and falls back to a new in-memory
 * instance when no such asset exists.
 */
using UnityEngine;

namespace GS_Social{
public class GS_SocialSetup : ScriptableObject
{
	public bool usePlayGame;
	public bool useGameCentre;

	public const string ENABLE_GAME_CENTRE = "ENABLE_GAME_CENTRE";
	public const string ENABLE_PLAY_GAMES = "ENABLE_PLAY_GAMES";

	private const string assetDataPath = "Assets/GS_Social/Resources/";
	private const string assetName = "SocialSetup";
	private const string assetExt = ".asset";

	private static GS_SocialSetup instance;

	public static GS_SocialSetup Instance
	{
		get {
			if (instance == null) {
				instance = Resources.Load (assetName) as GS_SocialSetup;
				if (instance == null) {
					instance = CreateInstance<GS_SocialSetup> ();
				}
			}
			return instance;
		}
	}

	public static void DirtyEditor ()
	{
	}
}
}
