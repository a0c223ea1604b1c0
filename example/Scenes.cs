// Builds the objects of each scene with their fields, as Unity's scene files would.
using System.Linq;
using UnityEngine;

public static class Scenes {
	public static void title() {
		Engine.clear();
		wire(add<GUISound>("GUISound"));
		add<AdmobAds>("AdmobAds");
		add<Lang>("Lang");
		var t = wire(add<TitleCanvasHandler>("Title"));
		t.buyMoreRubyPanel.AddComponent<MyIAPManager>();
		t.dailyRewardPanel.AddComponent<FreeRubyPanelHandler>();
		t.adsFullPanel.AddComponent<AdsfullUI>();
		t.languageOptionPanel.AddComponent<LanguageOptionUI>();
	}

	public static void stages() {
		Engine.clear();
		wire(add<GUISound>("GUISound"));
		wire(add<StageCanvasHandler>("StageCanvas"));
		for (int i = 1; i <= 3; i++) {
			var b = add<StageButton>("Stage" + i);
			b.stageIndex = i;
			wire(b, "Stage" + i + ".");
		}
		add<StageLoader>("StageLoader").itemPrefabs = new[] { item<Rod>(), item<Boom>(), item<ItemBombFly>(), item<Mouse>(), item<MysteryBox>() };
		wire(add<BackgroundManager>("BackgroundManager"));
		add<ChallengeSetting>("ChallengeSetting");
		add<Pod>("Pod");
	}

	static T add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	// A prefab is an asset, outside the scene: a component of its kind and a Rod.
	static GameObject item<T>() where T : Component {
		var g = new GameObject(typeof(T).Name);
		g.AddComponent<T>();
		if (typeof(T) != typeof(Rod)) g.AddComponent<Rod>();
		Engine.objects.Remove(g);
		return g;
	}

	// Fills each empty public field with an object named after it; only buttons start shown.
	static T wire<T>(T c, string prefix = "") where T : Component {
		foreach (var f in typeof(T).GetFields().Where(f => !f.IsStatic && f.FieldType != typeof(string) && f.GetValue(c) == null)) {
			var n = prefix + f.Name;
			var t = f.FieldType;
			object v = t == typeof(AudioClip) ? new AudioClip { name = n }
				: t == typeof(GameObject[]) ? Enumerable.Range(1, 3).Select(i => new GameObject(n + i)).ToArray()
				: t == typeof(GameObject) ? new GameObject(n) : new GameObject(n).AddComponent(t);
			f.SetValue(c, v);
			if (v is GameObject g && !n.EndsWith("Button")) g.SetActive(false);
			if (v is GameObject[] a) a.ToList().ForEach(s => s.SetActive(false));
		}
		return c;
	}
}
