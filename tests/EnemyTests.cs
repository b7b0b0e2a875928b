/*
 * Builds the enemy and its quick-time-event container the way their prefabs would, then checks
 * patrol, hearing, sight, chasing, catching and the QTE outcomes. The tests read agent.speed to
 * tell the enemy's states apart: 2 while patrolling, 4 when alerted and 6 when chasing. A catch
 * turns the QTE canvas on. Right keys fill the crystal and show the ending, while wrong keys or
 * the 20 s timer return the game to "Main Menu".
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Scene list for Engine.Reset. The additive load of index 5 picks "QTE", and "Main Menu" is
    /// the scene expected after a loss.
    /// </summary>
    static readonly string[] Build = { "Main Menu", "Loading", "Villa", "Palazzo", "Giardino", "QTE" };

    /// <summary>The ghost as its prefab builds it: agent, hearing sphere, body, head, QTE trigger and a patrol path.</summary>
    public static GameObject Enemy(Vector3 at, params Vector3[] waypoints)
    {
        // Waypoints are made as active children of the path, in argument order. Hearing reaches 10
        // for a running player, 6 for a walking one and 2 for a crouching one; both sight and
        // hearing stop at 12.
        var path = World.Make("PatrolPath", active: true);
        foreach (var w in waypoints) World.Make("Waypoint", path, true).transform.position = w;
        var g = World.Make("Enemy");
        g.tag = "Enemy";
        g.transform.position = at;
        g.AddComponent<SphereCollider>().isTrigger = true;
        g.AddComponent<CapsuleCollider>();
        var head = World.Make("Head", g, true);
        head.transform.localPosition = new Vector3(0, 0.7f, 0);
        g.AddComponent<QTETrigger>();
        g.With<EnemyBehav>("patrolPath", path, "walkingSpeed", 2f, "alertSpeed", 4f, "chasingSpeed", 6f, "Head", head.transform,
            "TimeoutSuspicion", 3f, "hearingRangeRunningPlayer", 10f, "hearingRangeWalkingPlayer", 6f, "hearingRangeCrouchingPlayer", 2f,
            "fieldOfViewAngle", 90f, "maxHearingAndViewDistance", 12f, "catchPlayerRange", 1.5f);
        g.AddComponent<Enemy>();
        return g;
    }

    /// <summary>The "QTEContainer": the prompt canvas, the QTE itself and the dummies with the escape ending.</summary>
    public sealed class Qte
    {
        public GameObject container, canvas, models, ending;
        public QuickTimeEvent qte;
        public Image crystal;
        public Text life;
        public Text[] letters = new Text[3];
    }

    /// <summary>
    /// The canvas and the "QTE" object are made without active: true. The tests expect the canvas
    /// to stay off until a catch, and they switch both on by hand when they skip the chase.
    /// </summary>
    public static Qte Container(int lives)
    {
        var q = new Qte { container = World.Make("QTEContainer") };
        q.container.tag = "QTEContainer";
        q.container.AddComponent<QTEChildManager>();
        q.canvas = World.Make("QTECanvas", q.container);
        q.crystal = World.Make("Crystal", q.canvas, true).AddComponent<Image>();
        // The crystal starts empty, and a won QTE is expected to fill it to 1.
        q.crystal.fillAmount = 0;
        var timerBar = World.Make("TimerBar", q.canvas, true);
        timerBar.AddComponent<Image>();
        q.life = World.Make("Life", q.canvas, true).AddComponent<Text>();
        var prompts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            prompts[i] = World.Make("Prompt" + i, q.canvas);
            q.letters[i] = World.Make("Letter", prompts[i], true).AddComponent<Text>();
        }
        var qteObject = World.Make("QTE", q.container);
        q.models = World.Make("QTEModels", q.container, true);
        var playerDummy = World.Make("PlayerDummy", q.models);
        World.Make("Eyes", playerDummy, true);
        var enemyDummy = World.Make("EnemyDummy", q.models);
        World.Make("Look", enemyDummy, true).With<LookAt>("target", playerDummy.transform);
        q.ending = World.Make("Fuga", q.models);
        q.qte = qteObject.With<QuickTimeEvent>("crystal", q.crystal.gameObject, "TimerBar", timerBar, "Life", q.life.gameObject,
            "arrayCanvas", prompts, "arrayLetter", new[] { q.letters[0].gameObject, q.letters[1].gameObject, q.letters[2].gameObject },
            "timer", 20f, "life", lives);
        qteObject.AddComponent<QTEModelsManager>();
        q.container.On();
        return q;
    }

    /// <summary>
    /// Maps QTEGen 1 to E, 2 to R and any other value to T; the prompt text is expected to read
    /// "[E]", "[R]" or "[T]".
    /// </summary>
    static KeyCode Shown(QuickTimeEvent qte) => qte.QTEGen == 1 ? KeyCode.E : qte.QTEGen == 2 ? KeyCode.R : KeyCode.T;

    [Fact]
    public void TheEnemyPatrolsHearsSeesChasesAndCatchesThePlayer()
    {
        // a game played before: its enemy already met its player
        Engine.Reset(Build);
        World.Inventory();
        World.Player(Vector3.zero);
        Enemy(Vector3.zero, new Vector3(0, 0, 6)).On();
        Engine.Run(0.1f);

        Engine.Reset(Build);
        World.Inventory();
        // The player starts 40 units away, beyond the 12-unit hearing and view distance.
        var p = World.Player(new Vector3(0, 0, -40));
        var q = Container(3);
        var enemy = Enemy(Vector3.zero, new Vector3(0, 0, 6), new Vector3(6, 0, 6)).On();
        var agent = enemy.GetComponent<NavMeshAgent>();
        Engine.Frame();

        // Records each new destination over 300 frames. The first three must be the two waypoints
        // in order and then the first one again.
        var visited = new System.Collections.Generic.List<Vector3> { agent.destination };
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            if (agent.destination != visited[visited.Count - 1]) visited.Add(agent.destination);
        }
        Assert.Equal(new[] { new Vector3(0, 0, 6), new Vector3(6, 0, 6), new Vector3(0, 0, 6) }, visited.GetRange(0, 3));
        Assert.Equal(2f, agent.speed);

        // The player stands five units behind the enemy and faces away. A walking player there is
        // inside the 6-unit walking hearing range but out of view, so the speed is expected to
        // change from 2 to 4 within 30 frames.
        p.go.transform.position = enemy.transform.position - enemy.transform.forward * 5;
        p.go.transform.rotation = Quaternion.LookRotation(-enemy.transform.forward);
        Engine.Press(KeyCode.W);
        for (int i = 0; i < 30 && agent.speed == 2; i++) Engine.Frame();
        Engine.Release(KeyCode.W);
        Assert.Equal(4f, agent.speed);
        Engine.Run(0.12f);
        Assert.True(Vector3.Distance(agent.destination, p.go.transform.position) < 1);
        // Keeping the player out of range for 4 s, longer than the 3 s TimeoutSuspicion, returns
        // the enemy to patrol speed and a waypoint destination.
        p.go.transform.position = new Vector3(0, 0, -40);
        Engine.Run(4);
        Assert.Equal(2f, agent.speed);
        Assert.Contains(agent.destination, new[] { new Vector3(0, 0, 6), new Vector3(6, 0, 6) });

        // doors the player has opened and shut once open when an enemy comes near
        float z = 30;
        // Each door gets a 6-unit trigger sphere and is opened, then closed. An enemy starting 10
        // units away walks to the door at about 2 units a second. At 2 s it is still near the
        // sphere's edge and the door must be shut; by 5 s it has arrived and the door must be
        // open.
        foreach (var pivots in new[] { new[] { "DoorSinglePivot" }, new[] { "DoorSinglePivot_Right", "DoorSinglePivot_Left" } })
        {
            var door = World.Make("Porta");
            door.transform.position = new Vector3(30, 0, z);
            foreach (var pivot in pivots) World.Make(pivot, door, true);
            door.Sound(); door.Sound(); door.Sound();
            var reach = door.AddComponent<SphereCollider>();
            reach.isTrigger = true;
            reach.radius = 6;
            // This array becomes the whole params list of With, so the same value serves either
            // door type.
            var text = new object[] { "text", World.Make("Text", active: true).AddComponent<Text>() };
            EnvironmentObject script = pivots.Length == 1 ? door.With<DoorSingle>(text) : door.With<DoorDouble>(text);
            door.On();
            script.Interact();
            Engine.Run(4);
            script.Interact();
            Engine.Run(4);
            Enemy(new Vector3(20, 0, z), new Vector3(30, 0, z)).On();
            Engine.Run(2);
            float angle = door.transform.Find(pivots[0]).localEulerAngles.y;
            Assert.True(angle < 1 || angle > 359, pivots[0]);
            Engine.Run(3);
            angle = door.transform.Find(pivots[0]).localEulerAngles.y;
            Assert.True(angle > 20 && angle < 340, pivots[0]);
            z += 30;
        }

        // Eight units ahead is inside the 90-degree view and the 12-unit distance, so the enemy
        // chases at 6. The canvas is expected only after the enemy has had time to close to the
        // 1.5-unit catch range.
        p.go.transform.position = enemy.transform.position + enemy.transform.forward * 8;
        Engine.Run(0.2f);
        Assert.Equal(6f, agent.speed);
        Assert.False(q.canvas.activeSelf);
        Engine.Run(1.5f);
        Assert.True(q.canvas.activeSelf);
        Assert.True(q.qte.gameObject.activeSelf);
    }

    [Fact]
    public void PressingTheKeysShownWinsAndWrongKeysLose()
    {
        Engine.Reset(Build);
        SceneManager.LoadScene(5, LoadSceneMode.Additive);
        World.Inventory();
        var p = World.Player(new Vector3(3, 0, 1));
        var enemy = Enemy(new Vector3(3, 0, 2), new Vector3(3, 0, 9)).On();
        var q = Container(1);
        Engine.Frame();
        enemy.GetComponent<QTETrigger>().startQuickTimeEvent();
        Engine.Frame();

        // Starting the QTE hides the player and the enemy and shows the first dummy at the
        // player's position.
        Assert.False(p.go.activeSelf || enemy.activeSelf);
        var dummy = q.models.transform.GetChild(0);
        Assert.True(dummy.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 0, 1), dummy.position);
        Assert.Equal("" + 1, q.life.text);
        // The three letter texts joined must equal one bracketed key, so only one prompt shows
        // text each round. Four right presses fill the crystal.
        for (int i = 0; i < 4; i++)
        {
            string shown = q.letters[0].text + q.letters[1].text + q.letters[2].text;
            Assert.Equal("[" + Shown(q.qte) + "]", shown);
            World.Tap(Shown(q.qte));
            Engine.Frame();
        }
        Engine.Frame();
        Assert.Equal(1f, q.crystal.fillAmount);
        Assert.False(q.canvas.activeSelf);
        Assert.True(q.models.activeSelf && q.ending.activeSelf);
        Assert.False(SceneManager.GetSceneByBuildIndex(5).isLoaded);

        Engine.Reset(Build);
        World.Inventory();
        p = World.Player(Vector3.zero);
        Enemy(new Vector3(0, 0, 2), new Vector3(0, 0, 9)).On();
        q = Container(1);
        q.canvas.SetActive(true);
        q.qte.gameObject.SetActive(true);
        Engine.Frame();
        // Whichever of E and R isn't shown counts as wrong. With 1 life, the first miss shows "0"
        // and the second blanks the text. The next frame returns to "Main Menu" with the container
        // gone.
        World.Tap(Shown(q.qte) == KeyCode.E ? KeyCode.R : KeyCode.E);
        Assert.Equal("0", q.life.text);
        Engine.Frame();
        World.Tap(Shown(q.qte) == KeyCode.E ? KeyCode.R : KeyCode.E);
        Assert.Equal("", q.life.text);
        Engine.Frame();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("QTEContainer"));
    }

    [Fact]
    public void TheTimerRunningOutEndsTheGame()
    {
        Engine.Reset(Build);
        World.Inventory();
        World.Player(Vector3.zero);
        Enemy(new Vector3(0, 0, 2), new Vector3(0, 0, 9)).On();
        var q = Container(3);
        q.canvas.SetActive(true);
        q.qte.gameObject.SetActive(true);
        // With the 20 s timer, the container still exists at 19.5 s and is gone, with the main
        // menu active, by 20.5 s.
        Engine.Run(19.5f);
        Assert.NotNull(GameObject.Find("QTEContainer"));
        Engine.Run(1);
        Assert.Null(GameObject.Find("QTEContainer"));
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }
}
