/*
 * Builds game objects directly with Scenes.Make instead of loading scenes, and checks two game
 * rules. GameQuest always picks two different random goals with names. A set piece is done only
 * when every enemy in it is dead.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Rules the game's own added classes carry through the game's code: random goals, set pieces.</summary>
public class RulesTests : GameTest
{
    [Theory]
    [InlineData(GameLevelKind.Fight, false)]
    [InlineData(GameLevelKind.Polici, false)]
    [InlineData(GameLevelKind.Stunt, true)]
    [InlineData(GameLevelKind.Face, false)]
    public void Parts_one_and_two_get_two_different_random_goals(GameLevelKind kind, bool stunt)
    {
        var manager = Scenes.Make<GameManager>("GameController");
        manager.gameLevelKind = kind;
        manager.isStuntCarMode = stunt;
        // GameQuest looks its texts up by these four names; Scenes.Fill wires the manager's other
        // fields from its transform.
        manager.questText = new[] { "Clapper", "Success", "Ingame", "Pause" }.Select(n => new QuestTexts { name = n }).ToList();
        if (stunt) manager.carEngine = Scenes.Make<CarEngine>("Car");
        Scenes.Fill(manager, manager.transform);
        foreach (int part in new[] { 1, 2 })
            for (int roll = 0; roll < 20; roll++)
            {
                // Set before every call because GameQuest reads the film part from prefs; twenty
                // rolls per part make a pairing that is only sometimes picked likely to show.
                ObscuredPrefs.SetInt("currentFilmPart", part);
                manager.GameQuest(true);
                var (first, second) = (manager.randomQuest[0], manager.randomQuest[1]);
                Assert.NotEqual(first.kind, second.kind);
                Assert.False(string.IsNullOrEmpty(first.Name) || string.IsNullOrEmpty(second.Name));
                // Sorted so that either order of A and D counts as the pair a stunt car never
                // gets.
                if (stunt) Assert.NotEqual(new[] { RandomQuestKind.A, RandomQuestKind.D }, new[] { first.kind, second.kind }.OrderBy(k => k));
            }
    }

    [Fact]
    public void Bullets_that_kill_every_enemy_of_a_set_piece_end_it()
    {
        var sound = Scenes.Make<SoundGun>("SoundGun");
        sound.clips = new[] { Scenes.Make<AudioSource>("fire"), Scenes.Make<AudioSource>("reload"), Scenes.Make<AudioSource>("impact") };
        // Awake is called by hand so the gun's sounds exist before the bullet uses them;
        // Host.Frame then starts the new components.
        Host.Call(sound, "Awake");
        var setPiece = Scenes.Make<SetPieceTtrigger>("SetPiece");
        setPiece.enemyMembers = new[] { Enemy("Enemy1"), Enemy("Enemy2") };
        var bullet = Scenes.Make<Bullete>("Bullet");
        bullet.effect = Scenes.Make<ParticleSystem>("effect");
        bullet.gameObject.AddComponent<Rigidbody>();
        Host.Frame();

        // Three bullet contacts kill Enemy1, but the set piece stays open while Enemy2 lives;
        // Enemy2's ranged hit from one unit to its right then closes it.
        for (int hit = 0; hit < 3; hit++) Host.Contact(bullet.gameObject, Obj("Enemy1"), false, "enter");
        Assert.Equal(AiState.Dead, setPiece.enemyMembers[0].state);
        Assert.False(setPiece.isDone);
        setPiece.enemyMembers[1].RangedDamage(setPiece.enemyMembers[1].transform.position + Vector3.right);
        Assert.True(setPiece.isDone);
    }

    EnemyAi Enemy(string name)
    {
        // Each enemy needs the "Enemy" tag, a collider for contacts, and one Animator assigned to
        // both animator fields.
        var enemy = Scenes.Make<EnemyAi>(name);
        enemy.tag = "Enemy";
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.animator = enemy.animatorAi = enemy.gameObject.AddComponent<Animator>();
        return enemy;
    }
}
