/*
 * Builds a car on a fresh level with two waypoints and steps the engine loop to check two things:
 * that its pathfinding reaches both points, and that crashes hurt an enemy but leave an ally alone
 * before the car is removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests
{
    static CarAbility Car()
    {
        Level.Load();
        // Both waypoints are root objects, and they sit at different positions so they count as
        // two distinct targets.
        var points = new[] { Level.Child("a", null).transform, Level.Child("b", null).transform };
        points[0].position = new Vector3(3, 0, 0);
        points[1].position = new Vector3(0, 0, 3);
        Level.Make<GamePrefabs>("prefabs").carPoints = points;
        // The crash test reads car.animal.rb and car.animal.cc, so the Rigidbody and
        // CharacterController are attached here alongside the abilities.
        var car = Level.Child("car", null, typeof(Animal), typeof(Rigidbody), typeof(CharacterController), typeof(CarAbility), typeof(PathFindAbility), typeof(Health));
        car.GetComponent<CarAbility>().explosion = new GameObject("explosion");
        return car.GetComponent<CarAbility>();
    }

    [Fact]
    public void TheCarReachesAPointAndTakesAnother()
    {
        var car = Car();
        EngineLoop.StartLevel();
        var path = car.GetAbility<PathFindAbility>();
        var reached = new System.Collections.Generic.HashSet<Transform>();
        // 500 frames of 0.1 s simulate 50 seconds, and the frame advances after each check.
        for (int frame = 0; frame < 500; frame++, EngineLoop.Frame(0.1f))
        {
            // The set counts each point once, however many frames it stays reached.
            if (path.TargetReached) reached.Add(path.target);
        }

        Assert.Equal((2, 2), (path.graphMask, reached.Count));
    }

    [Fact]
    public void ACrashIntoAnEnemyHurtsItAndEndsTheCarWhileItsOwnSideIsLeftAlone()
    {
        var car = Car();
        var ally = Level.Make<Animal>("ally");
        var enemy = Level.Make<Animal>("enemy");
        enemy.side = 1;
        var healths = new[] { ally, enemy }.Select(a => a.gameObject.AddComponent<Health>()).ToArray();
        EngineLoop.StartLevel();

        // The ally keeps the default side while the enemy is moved to side 1, so this crash must
        // leave the constraints untouched.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = ally.gameObject });
        Assert.Equal(RigidbodyConstraints.None, car.animal.rb.constraints);
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = enemy.gameObject });
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = enemy.gameObject });

        Assert.Equal(new float[] { 100, 50, 0 }, healths.Append(car.GetAbility<Health>()).Select(h => h.Value));
        Assert.Equal(RigidbodyConstraints.FreezeAll, car.animal.rb.constraints);
        Assert.False(car.animal.cc.enabled);
        Assert.Single(car.GetComponentsInChildren<Transform>(), t => t.name == "explosion");
        // Run(4.9) steps while i < 48.5, which is 49 frames or 4.9 s; Run(0.2) then adds 2 frames,
        // for 5.1 s in all.
        Level.Run(4.9f);
        // Unity's bool conversion of an object is false once it is destroyed.
        Assert.True(car.gameObject);
        Level.Run(0.2f);
        Assert.False(car.gameObject);
    }
}
