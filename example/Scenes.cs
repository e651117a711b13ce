/*
 * Fills Host's build list with nine scenes, each paired with an action that creates that scene's
 * objects and components when Host.Load runs it. Make and Add build named objects, which the
 * scripts later find by name or tag. Level assembles a battle: a hidden win panel, the shared
 * terrain, shell and explosion prefabs taken out of the scene, the player's tank, and one enemy
 * tank for each position it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list, and what each scene holds when it loads, named as the scripts look it up. Art is
/// left out or a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every tank gets this layer, and the shell's mask 1 &lt;&lt; 8 = 256 selects just that layer.
    /// </summary>
    const int TankLayer = 8;

    // An asset, like Unity's: the same maps in every level, changed by the shells that land.
    static readonly TerrainData terrainData = new TerrainData(new Vector3(1000, 100, 1000), 513, 512, 2);

    /// <summary>
    /// Main loads entry 0, so "intro" must stay first, and Host.Load takes the first entry whose
    /// name matches, so names should not repeat.
    /// </summary>
    public static void Register() => Host.buildList = new List<(string, Action)>
    {
        ("intro", () => { Add<Image>("text1"); Add<introController>("introController"); }),
        ("tutorial", () => { Add<skip>("skip"); Background(); }),
        ("menu", Menu),
        ("statistics", () => { Add<playerData>("playerData"); Add<Text>("stats"); Add<statistics>("statistics"); }),
        ("upgrade", Upgrade),
        ("drive", Drive),
        ("screenshot", () => Add<capture>("capture")),
        ("level1", () => Level(new Vector3(500, 0, 772), new Vector3(566, 0, 681))),
        ("level2", () => Level(new Vector3(500, 0, 772), new Vector3(566, 0, 681), new Vector3(338, 0, 776))),
    };

    /// <summary>
    /// The parent is set first so that x, y and z land in its space as local offsets; a null parent
    /// makes a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static void Background()
    {
        var changer = Make("background").AddComponent<spriteChanger>();
        changer.gameObject.AddComponent<Image>();
        changer.otherBG = new Sprite("otherBG");
        changer.tvOSBG = new Sprite("tvOSBG");
    }

    static void Menu()
    {
        Add<playerData>("playerData");
        Make("buttons");
        Add<Toggle>("mute");
        Add<Button>("more");
        Add<UINavigation>("UINavigation");
        Background();
    }

    static void Upgrade()
    {
        Add<playerData>("playerData");
        Add<Text>("fameLabel");
        foreach (string upgrade in new[] { "rateOfFire", "damage", "health", "deflection" })
        {
            // The "fame" and "level" texts repeat under each of the four buttons and differ only
            // by their parent.
            var button = Add<Button>(upgrade).gameObject;
            Add<Text>("fame", button);
            Add<Text>("level", button);
        }
        Add<Button>("start");
        Add<UpgradeController>("UpgradeController");
    }

    static void Drive()
    {
        var tank = Make("tank");
        tank.AddComponent<Rigidbody>().isKinematic = true;
        tank.AddComponent<movement>();
        Make("turret", tank, 0, 1);
    }

    static GameObject Tank(string name, Vector3 position)
    {
        var tank = Make(name, null, position.x, position.y, position.z);
        // The tag repeats the name: Game counts "Enemy" tags in Start, and EnemyControl finds its
        // target by the "Player" tag.
        tank.tag = name;
        tank.layer = TankLayer;
        tank.AddComponent<Rigidbody>().isKinematic = true;
        tank.AddComponent<SphereCollider>().radius = 2;
        return tank;
    }

    static void Level(params Vector3[] enemies)
    {
        Add<playerData>("playerData");
        var win = Add<winControl>("win").gameObject;
        Add<Text>("data", win);
        Add<Text>("ready", win);
        // The panel is hidden only after its texts are added, and GameObject.Find skips inactive
        // objects, so Game reaches it through winScreen instead.
        win.SetActive(false);
        Add<Game>("GameController").winScreen = win;

        var terrain = Make("terrain");
        terrain.AddComponent<Terrain>().terrainData = terrainData;
        terrain.AddComponent<TerrainCollider>();
        terrain.AddComponent<Terra>().scorchedTextureNumber = 1;

        Add<Slider>("FireButton");
        Add<Slider>("angleSlider");
        Add<Slider>("PlayerHealthBar");
        Add<Text>("angleText").gameObject.tag = "angleText";
        Add<Text>("fame").gameObject.AddComponent<fame>();

        var explosion = Add<explosion>("explosion").gameObject;
        explosion.AddComponent<ParticleSystem>();
        var shell = Add<impact>("shell");
        shell.m_TankMask = 1 << TankLayer;
        shell.explosionPrefab = explosion;
        shell.gameObject.AddComponent<Rigidbody>();
        shell.gameObject.AddComponent<MeshRenderer>();
        var trigger = shell.gameObject.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 0.5f;
        // Both prefabs leave the scene's object list, so only the clones made by Instantiate
        // update or can be found.
        Host.Prefab(explosion);
        Host.Prefab(shell.gameObject);

        var player = Tank("Player", new Vector3(500, 0, 500));
        var tc = player.AddComponent<TankControl>();
        tc.shell = shell.gameObject;
        tc.explosionPrefab = explosion;
        player.AddComponent<AudioSource>();
        // The nested offsets add up: with the player at (500, 0, 500) and no rotation, base is at
        // (500, 0, 500), turret at (500, 1, 500), gun at (500, 1.5, 500) and barrel at (500, 1.5,
        // 503).
        Make("barrel", Make("gun", Make("turret", Make("base", player), 0, 1), 0, 0.5f), 0, 0, 3);

        foreach (Vector3 position in enemies)
        {
            var enemy = Tank("Enemy", position);
            var control = enemy.AddComponent<EnemyControl>();
            control.shell = shell.gameObject;
            control.explosionPrefab = explosion;
            // EnemyControl looks the barrel up as a direct child named "barrel", so it must stay
            // one level below the tank.
            Make("barrel", enemy, 0, 3);
        }
    }
}
