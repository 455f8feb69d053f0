// The trophy room: its cameras and builder in the Game scene, the trophy panel in the UI scene, the trophies' prefabs
// for the Data scene; and the Game scene's pool manager and sound effects, which other parts add to (Pool, SoundEffect).
using UnityEngine;
using static Build;

public static partial class Scenes
{
	static int TrophyLayer { get { return LayerMask.NameToLayer("Trophy Part"); } }
	static int TrophyBackgroundLayer { get { return LayerMask.NameToLayer("Trophy Part Background"); } }

	// Away from the course: two cameras at the same place, the loose parts drawn over the background, silhouettes and placed parts.
	static partial void AddTrophyRoomGame(GameObject game)
	{
		Camera.main.cullingMask &= ~(1 << TrophyLayer | 1 << TrophyBackgroundLayer);
		GameObject room = Obj("TrophyRoom", game, 0, 1000, 0);
		GameObject wall = Obj("TrophyBackground", room, 0, 0, 10);
		wall.layer = TrophyBackgroundLayer;
		wall.transform.localScale = new Vector3(40, 30, 1);
		Add<MeshFilter>(wall).sharedMesh = new Mesh { name = "Quad" };
		Add<MeshRenderer>(wall);
		Add<TrophyBackgroundController>(wall);
		Add<TrophySceneController>(room, "cameraTrophyBackground", Add<Camera>(Obj("TrophyBackgroundCamera", room, 0, 0, -20), "cullingMask", 1 << TrophyBackgroundLayer));
		GameObject builder = Obj("TrophyBuilder", room);
		Add<TrophyBuilderController>(builder, "trophyCamera", Add<Camera>(Obj("TrophyCamera", builder, 0, 0, -20), "cullingMask", 1 << TrophyLayer),
			"colorableMaterial", new Material(Shader.Find("Unlit/Color")) { name = "Silhouette" });

		GameObject effect = Engine.Prefab("TrophyPartEffect");
		Add<ParticleSystem>(effect);
		Pool(game, Add<TrophyPartEffectController>(effect), 4);
		SoundEffect(game, SoundEffectID.Pop, "pop");
		SoundEffect(game, SoundEffectID.Assemble, "assemble");
		SoundEffect(game, SoundEffectID.Gift, "gift");
		SoundEffect(game, SoundEffectID.Yay, "yay");
	}

	// The scene's one PoolManager (made if none is there yet) gets a pool of the prefab.
	static void Pool(GameObject game, Poolable prefab, int count)
	{
		PoolManager manager = game.GetComponentInChildren<PoolManager>() ?? Add<PoolManager>(Obj("Pools", game));
		Add<GameObjectPoolController>(Obj(prefab.name + "Pool", manager.gameObject), "prefab", prefab, "numInPool", count);
	}

	// The scene's one SoundEffectManager (made if none is there yet) gets the effect, with a blank clip, unless it has it.
	static void SoundEffect(GameObject game, SoundEffectID id, string clip)
	{
		SoundEffectManager manager = game.GetComponentInChildren<SoundEffectManager>() ?? Add<SoundEffectManager>(Obj("SoundEffects", game), "numAudioSources", 4);
		if (manager.transform.Find(id.ToString()) == null)
			Add<SoundEffectData>(Obj(id.ToString(), manager.gameObject), "id", id, "clips", new[] { new AudioClip { name = clip, length = 1f } });
	}

	// The trophy panel: the trophy list at the bottom, home at the top left, the part picker's slots at the right edge.
	static partial void AddTrophyRoomUI(GameObject root)
	{
		GameObject panel = Obj("TrophyPanel", root);
		UITrophyPanelController trophyPanel = Add<UITrophyPanelController>(panel);

		GameObject selector = Obj("TrophySelector", panel, 0, -220);
		UITexture texture = Add<UITexture>(Obj("Background", selector), "width", 800, "height", 220);
		GameObject items = Obj("Items", selector);
		Add<UIPanel>(items, "baseClipRegion", new Vector4(0, 0, 800, 220));
		Add<UIScrollView>(items);
		Add<UISelectorController>(selector, "selectorItemPrefab", SelectorItem("TrophyItem"), "backgroundTexture", texture, "itemsParent", items.transform);

		GameObject slot = Engine.Prefab("PartSlot");
		Add<UITrophyPartItemController>(slot);
		Add<BoxCollider>(slot);
		Add<UITrophyPartPickerController>(Obj("PartPicker", panel, 480), "root", root.GetComponent<UIRoot>(), "uiCamera", root.GetComponentInChildren<Camera>(),
			"itemPrefab", slot.GetComponent<UITrophyPartItemController>(), "width", 200f);
		Set(trophyPanel, "selectorController", selector.GetComponent<UISelectorController>(), "pickerController", panel.GetComponentInChildren<UITrophyPartPickerController>(),
			"btnHome", PanelButton("Home", panel, trophyPanel, "PressBtn", -320, 180));
	}

	// A trophy's prefab (Resources "Trophies/<id>"): its parts, placeholder meshes on the trophy part layer, stacked.
	static string TrophyPrefab(string id, int parts)
	{
		GameObject prefab = Engine.Prefab(id);
		Add<TrophyController>(prefab);
		for (int i = 1; i <= parts; i++)
		{
			GameObject part = Obj(id + "_Part" + i, prefab, 0, i * 3 - 6);
			part.layer = TrophyLayer;
			Add<TrophyPartController>(part);
			part.GetComponent<BoxCollider>().size = Vector3.one * 2.5f;
			Add<MeshFilter>(part).sharedMesh = new Mesh { name = part.name };
			Add<MeshRenderer>(part);
		}
		Engine.RegisterResource("Trophies/" + id, prefab);
		return "Trophies/" + id;
	}
}
