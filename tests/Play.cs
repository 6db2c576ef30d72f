// Test helpers: load a scene as the example builds it, find its parts, spawn a cat and read the log.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Play
{
    public static void Load(string scene)
    {
        Scenes.Register();
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(1);
        Host.Load(scene);
        Host.Frame();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static GameObject At(float x, float y)
    {
        return Physics2D.Raycast(new Vector2(x, y), Vector2.zero).collider?.gameObject;
    }

    // Puts a toolbar item down (or uses it) at (x, y) and returns what lies there.
    public static GameObject Use(string item, float x, float y)
    {
        Host.Button(item);
        Host.Click(x, y);
        return At(x, y);
    }

    public static GameObject FilledBowl(string bowl, string filler, float x, float y)
    {
        Use(bowl, x, y);
        return Use(filler, x, y);
    }

    // A cat of the scene's prefab at (x, y), with both bars at the given share, started.
    public static CatMovement Cat(float x, float y, float fill)
    {
        var spawner = Find<CatCountAndSpawner>("EventManager");
        spawner.catToSpawn.GetComponent<HungerAndThirst>().randomRange = new[] { fill * 100 };
        spawner.SpawnCat();
        spawner.interval = 1000;
        CatMovement cat = Cats().Last();
        cat.transform.position = new Vector3(x, y, 0);
        Host.Frame();
        return cat;
    }

    public static CatMovement[] Cats()
    {
        return GameObject.Find("Cats").GetComponentsInChildren<CatMovement>();
    }

    public static string Log(Action play)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
