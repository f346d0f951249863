// The start: plays the engine's part for one level that holds every script of src/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Creates the object with the given components and hangs it under parent's transform; a null
// parent leaves it at the root.
GameObject Make(string name, Component parent, params System.Type[] components)
{
    var go = new GameObject(name, components);
    go.transform.parent = parent?.transform;
    return go;
}

// Gives owner a CustomizeAbillity whose two skins are child objects, so index 0 is fox fur and 1
// is wolf fur, in the same order as the shop's Fox and Wolf.
CustomizeAbillity Skins(GameObject owner)
{
    var customize = owner.AddComponent<CustomizeAbillity>();
    customize.skins = new[] { "fox fur", "wolf fur" }.Select(n => Make(n, customize)).ToArray();
    return customize;
}

T Add<T>(string name, Component parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

// Each second is ten frames of 0.1 s, so Run(2) plays 20 frames and Run(0.5f) plays five.
void Run(float seconds)
{
    for (int frame = 0; frame < seconds * 10; frame++) EngineLoop.Frame(0.1f);
}

// Clears objects and coroutines left by an earlier level before anything is built.
Application.LoadLevel(1);
new GBNLocalization { languages = new List<string> { "English" } };
// Each manager sets its static Instance in Awake, which StartLevel sends.
Make("managers", null, typeof(MissionManager), typeof(RecordsCounter), typeof(LANRIDOR.GameManager));
Add<AdsControl>("ads").timer = Add<Text>("timer");
var prefabs = Add<GamePrefabs>("prefabs");
prefabs.mannequin = Add<Mannequin>("model");
prefabs.mannequin.mainCustomize = Skins(prefabs.mannequin.gameObject);
prefabs.carPoints = new[] { Make("north", null).transform, Make("east", null).transform };
prefabs.carPoints[0].position = new Vector3(0, 0, 20);
prefabs.carPoints[1].position = new Vector3(20, 0, 0);

// Animal.Awake hands each of these abilities the player as its animal and marks them as the
// player's.
var player = Make("player", null, typeof(Player), typeof(Animator), typeof(Health), typeof(MoveAbility), typeof(Endurance), typeof(AttackAbility));
var attack = player.GetComponent<AttackAbility>();
attack.perLevelDamage = new float[] { 40 };
attack.trigger = Add<PlayerTriggerCollider>("trigger", attack);
attack.enemyHealthBar = Add<StatBar>("enemy bar");
var wolf = Make("wolf", null, typeof(Animal), typeof(Health), typeof(AgressiveAbility), typeof(Collider));
wolf.GetComponent<Animal>().side = 1;
var car = Make("car", null, typeof(Animal), typeof(Rigidbody), typeof(CharacterController), typeof(Health), typeof(CarAbility), typeof(PathFindAbility));
car.GetComponent<Animal>().side = 2;
car.GetComponent<CarAbility>().explosion = Make("explosion", null);

var game = Add<GameManager>("game");
game.money = 100;
// Kept inactive so StartLevel skips it; SetActive(true) later sends it OnEnable.
var shop = Add<SkinsShop>("skins", game);
shop.gameObject.SetActive(false);
shop.skins = new[] { new SkinsShop.Skin { name = "Fox", price = 0 }, new SkinsShop.Skin { name = "Wolf", price = 60 } };
var item = shop.templateSkin = Add<SkinShopItem>("item", shop);
(item.priceText, item.stateText, item.skinName) = (Add<Text>("price", item), Add<Text>("state", item), Add<Text>("name", item));
shop.customize = Skins(player);
// Sent by hand, because the stub engine never sends OnValidate on its own.
shop.gameObject.SendMessage("OnValidate");

var flags = Make("flags", null, typeof(FlagUpdates));
flags.SetActive(false);
foreach (var language in new[] { "English", "German" })
{
    Make("picture", Make(language, flags.transform).transform, typeof(Image)).GetComponent<Image>().sprite = new Sprite();
}

EngineLoop.StartLevel();
Run(2);
Debug.Log("The car drove to " + car.transform.position.x + ", " + car.transform.position.z);

// Calls the trigger's handler directly, so the wolf joins its list of objects inside.
attack.trigger.gameObject.SendMessage("OnTriggerEnter", wolf.GetComponent<Collider>());
attack.Act();
Run(0.5f);
Debug.Log("Attack: the wolf's health is " + wolf.GetComponent<Health>().Value + ", the bar shows " + attack.enemyHealthBar.fillAmount);

// Animal.OnCollisionEnter hands this to every ability in the car's collisionCheckers.
car.SendMessage("OnCollisionEnter", new Collision { gameObject = wolf });
Debug.Log("The car crashed: the wolf's health is " + wolf.GetComponent<Health>().Value + ", the car's " + car.GetComponent<Health>().Value);
// Sixty frames; after them, !car is true only if the car's object has been destroyed.
Run(6);
Debug.Log("The car is gone: " + !car);

flags.SetActive(true);
// Lists the language objects whose Image children are now live and active.
Debug.Log("Flags shown: " + string.Join(", ", flags.transform.GetComponentsInChildren<Image>().Select(i => i.transform.parent.name)));

shop.gameObject.SetActive(true);
// The wolf skin costs 60 of the 100 money.
shop.SelectSkin(1);
Debug.Log("Purchase: skin " + shop.selectedSkin + " selected, money left " + game.money);

Run(180);
// 1000 damage takes the player's 100 health to 0 and fires its Death.
player.GetComponent<Health>().ApplyDamage(1000, true, true);
Debug.Log("The level ends.");
