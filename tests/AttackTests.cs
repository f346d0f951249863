/*
 * Tests AttackAbility against enemies entered into its trigger by hand. Player loads a level with
 * the managers and one mission per TaskType. The player's attack deals 10, 12 and 14 at levels 0
 * to 2. Enemy adds a side-1 animal with Health and a Collider, enters it into the trigger and sets
 * its health.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AttackTests
{
    static AttackAbility Player(bool angry)
    {
        Level.Load();
        Level.Make<LANRIDOR.GameManager>("game").IsAngryAnimal = angry;
        Level.Make<RecordsCounter>("records");
        Level.Make<MissionManager>("missions").missions.AddRange(new[] { 0, 1, 2 }.Select(t => new Mission { task = (TaskType)t }));
        var player = Level.Child("player", null, typeof(Player), typeof(Animator), typeof(MoveAbility), typeof(Endurance), typeof(AttackAbility));
        var attack = player.GetComponent<AttackAbility>();
        attack.perLevelDamage = new float[] { 10, 12, 14 };
        attack.trigger = Level.Make<PlayerTriggerCollider>("trigger", attack);
        attack.enemyHealthBar = Level.Make<StatBar>("enemy bar");
        return attack;
    }

    static Health Enemy(AttackAbility attack, float value, params System.Type[] kinds)
    {
        var enemy = Level.Child("enemy", null, kinds.Concat(new[] { typeof(Animal), typeof(Health), typeof(Collider) }).ToArray());
        enemy.GetComponent<Animal>().side = 1;
        attack.trigger.gameObject.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        // Set after the trigger entry and before StartLevel, so it overrides Health's default of
        // 100.
        enemy.GetComponent<Health>().Value = value;
        return enemy.GetComponent<Health>();
    }

    [Fact]
    public void KillingABossAddsPredatorAndBossProgressAndAngryRecords()
    {
        var attack = Player(true);
        var boss = Enemy(attack, 5, typeof(AgressiveAbility), typeof(BossAbility));
        EngineLoop.StartLevel();
        attack.Act();
        Level.Run(0.3f);

        Assert.Equal(0, boss.Value);
        // No peaceful kill, one predator kill and one boss kill: the boss also carries
        // AgressiveAbility.
        Assert.Equal(new float[] { 0, 1, 1 }, MissionManager.Instance.missions.Select(m => m.progress));
        Assert.Equal((1, 10f), (RecordsCounter.Instance.killedAnimals, RecordsCounter.Instance.killedReward));
        // Endurance drops from 100 to 95 for the attack.
        Assert.Equal(95, attack.GetAbility<Endurance>().Value);
    }

    [Fact]
    public void ANonFatalHitGoesOnToTheNextTargetAndShowsTheBarForThreeSeconds()
    {
        var attack = Player(false);
        var targets = new[] { Enemy(attack, 100), Enemy(attack, 40) };
        EngineLoop.StartLevel();
        attack.Act();
        Level.Run(0.3f);

        // Both targets take the level-0 damage of 10: 100 becomes 90 and 40 becomes 30.
        Assert.Equal(new float[] { 90, 30 }, targets.Select(h => h.Value));
        Assert.True(attack.enemyHealthBar.gameObject.activeSelf);
        // 0.3 matches the second target's 30 out of its maxValue of 100.
        Assert.Equal(0.3f, attack.enemyHealthBar.fillAmount, 3);
        Level.Run(3.1f);
        Assert.False(attack.enemyHealthBar.gameObject.activeSelf);
    }

    [Fact]
    public void SheetRowsSetTheDamageOfALevel()
    {
        var attack = Player(false);
        attack.level = 2;
        // Animal.Start reads the AttackAbility row from the sheet named after the object, player;
        // the expected 30 is 20 + 5 × 2 at level 2, not a perLevelDamage entry.
        Level.Sheet("player", "ability,baseLevel,perLevelBonus\nAttackAbility,20,5\n");
        EngineLoop.StartLevel();
        Assert.Equal(30, attack.damage);
    }
}
