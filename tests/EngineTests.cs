using UnityEngine;
using Xunit;

// The engine's state is static: every test runs in one collection, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    [Fact]
    public void ActiveEnemyThrowsMisilsThatFlyLeftOffTheScreen()
    {
        Engine.Reset();
        EnemyControl enemy = null;
        Engine.RegisterScene("arena", () =>
        {
            // The prefab is made inside the scene set-up, so it already exists when LoadScene
            // builds the enemy that points at it.
            var misil = Engine.MakePrefab(new GameObject("Misil") { tag = "projectile" });
            misil.AddComponent<EnemyMisilBehavior>();
            var go = new GameObject("Enemy") { tag = "enemy" };
            go.transform.position = new Vector3(1, 0, 0);
            go.AddComponent<BoxCollider2D>();
            enemy = go.AddComponent<EnemyControl>();
            // The field is set through Engine.SetField, as a scene file would fill it, before the
            // enemy first runs.
            Engine.SetField(enemy, "misilPrefab", misil);
        });
        Engine.LoadScene("arena");
        enemy.Activate();
        Engine.Run(1.6f);
        var thrown = GameObject.FindGameObjectsWithTag("projectile");
        Assert.Single(thrown);
        Assert.True(thrown[0].transform.position.x < 1);
        Engine.Run(1.6f);
        // A destroyed Unity object compares false, so this holds once the misil has left the
        // screen and been removed.
        Assert.False(thrown[0]);
    }
}

public class PlayTests
{
    [Fact]
    public void PlayReadsCommandsUntilTheEndOfInput()
    {
        Engine.Reset();
        var output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        // The key press comes only after waits of more than 1.5 s, past the second the title
        // ignores.
        System.Console.SetIn(new System.IO.StringReader("wait\nwait 1.5\nkey x\nwait 1.1\ntype three or more words\nlook\n"));
        Program.Main();
        // Output goes back to null so later tests do not write into this writer.
        Engine.Output = null;
        Assert.Contains(System.Environment.NewLine + "scene kidSelectScene" + System.Environment.NewLine, output.ToString());
    }
}
