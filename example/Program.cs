// The start: the stand-in engine runs the game as a player would, from the boot to the first stage won.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program drives a scripted match and reports what changes each frame. It exits with 0 only if the
/// victory panel appears and no exceptions were counted.
/// </summary>
public static class Program
{
    /// <summary>
    /// These are the last values printed, so Print writes a line only when one changes. victory and
    /// defeat latch true on the first frame their panel is found, and either one ends the rally
    /// loop.
    /// </summary>
    static string scene, playerHp, enemyHp;
    static bool victory, defeat;

    public static int Main()
    {
        Scenes.Register();
        Engine.Load("Splash");
        // Gives the boot up to 500 frames to reach the Main scene. Until stops early once it does,
        // and it never fails on timeout.
        Until(() => Engine.scene == "Main", 500);
        Watch(150);
        Console.WriteLine("> Play, stage 1");
        GameEngine.instance.OnClickPlayBtn();
        Watch(50);
        GameEngine.instance.OnClickStage(0);
        GameEngine.instance.ShowPopup();
        GameEngine.instance.IntoGame();
        // Ball sets isReStart only after its ready wait, when the serve starts.
        Until(() => Ball.isReStart, 1000);

        Console.WriteLine("> Rally: the player returns the ball, the enemy misses it");
        GameObject ball = GameObject.Find("Ball"), racket = GameObject.Find("PlayerHitArea"), wall = GameObject.Find("WallEnemy");
        for (int frame = 0; frame < 5000 && !victory && !defeat; frame++)
        {
            // Ball reacts to PlayerHitArea by sending the ball upward. It reacts to WallEnemy by
            // taking hitDmg from the enemy and serving again, which clears isReStart until that
            // serve.
            if (Ball.isReStart)
            {
                Engine.Contact(ball, racket);
                Watch(25);
                Engine.Contact(ball, wall);
            }
            Watch(1);
        }
        // Exit code 0 needs the victory panel and Debug.exceptions at zero. A defeat, or reaching
        // 5000 frames, gives 1.
        return victory && Debug.exceptions == 0 ? 0 : 1;
    }

    static void Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Watch(1);
    }

    static void Watch(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frames(1);
            Print("scene", ref scene, Engine.scene);
            Print("player HP", ref playerHp, GameObject.Find("Txt_PlayerHp")?.GetComponent<Text>().text);
            Print("enemy HP", ref enemyHp, GameObject.Find("Txt_EnemyHp")?.GetComponent<Text>().text);
            Shown("Pnl_Victory", ref victory);
            Shown("Pnl_Defeated", ref defeat);
        }
    }

    static void Print(string what, ref string last, string now)
    {
        if (string.IsNullOrEmpty(now) || now == last) return;
        last = now;
        Console.WriteLine(what + ": " + now);
    }

    static void Shown(string panel, ref bool shown)
    {
        if (shown || GameObject.Find(panel) == null) return;
        shown = true;
        Console.WriteLine("panel shown: " + panel);
    }
}
