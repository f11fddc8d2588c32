/*
 * Builds the car prefabs from a table of specs. RegisterPrefabs registers two factories for each
 * spec, one keyed Garage/ and one keyed Cars/, and then registers the race prefabs. Car builds the
 * root with its lock and price data, then a Tuning child holding the colour setting, the upgrade
 * ranges, two painted part categories, a wheel category and the lowrider. Only the race version
 * gets the player-car component, a collider and a rigidbody. Palette is shared with the traffic
 * cars in Race.cs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs that Resources.Load finds: Garage/&lt;car&gt; and Cars/&lt;car&gt; (the same cars, for the garage
/// and for the race), Traffic/&lt;car&gt;, Levels/&lt;block&gt; and the race's floating message. Art is blank.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// One row of the car table. It holds the garage lock, price and index data and the stat ranges
    /// that Car copies into Upgrades. colors is how many leading Palette entries the car may use; a
    /// count above six gives all six, since Take stops at the end.
    /// </summary>
    sealed class CarSpec
    {
        public string name;
        public int realIndex, price, bonusLife, colors;
        public Tier tier;
        public bool locked;
        public int minSpeed, maxSpeed, minHandling, maxHandling, minBraking, maxBraking, step;
    }

    // In the garage's order; real indexes are within the Upgrades.xml template.
    static readonly CarSpec[] Cars =
    {
        new CarSpec { name = "Starter", realIndex = 0, price = 0, tier = Tier.Starter, colors = 4,
            minSpeed = 50, maxSpeed = 85, minHandling = 30, maxHandling = 60, minBraking = 30, maxBraking = 60, step = 10 },
        new CarSpec { name = "Classic", realIndex = 1, price = 25000, tier = Tier.Classic, locked = true, colors = 5,
            minSpeed = 60, maxSpeed = 90, minHandling = 40, maxHandling = 70, minBraking = 40, maxBraking = 70, step = 10 },
        new CarSpec { name = "Truck", realIndex = 31, price = 40000, tier = Tier.Truck, locked = true, bonusLife = 1, colors = 3,
            minSpeed = 45, maxSpeed = 75, minHandling = 20, maxHandling = 50, minBraking = 50, maxBraking = 80, step = 10 },
    };

    /// <summary>
    /// Builds a new array on every read, in table order, so the garage and race controllers get
    /// names that match the Garage/ and Cars/ prefab keys.
    /// </summary>
    public static string[] CarNames => Cars.Select(c => c.name).ToArray();

    /// <summary>
    /// Six colours taken from the front. Starter's colors of 4 gives red, blue, green and yellow;
    /// Classic's 5 adds white; Truck's 3 stops at green.
    /// </summary>
    static readonly Color[] Palette =
    {
        new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.6f, 0.2f),
        new Color(0.9f, 0.8f, 0.1f), Color.white, Color.black,
    };

    /// <summary>
    /// The lambdas capture the foreach variable spec. Since C# 5 each iteration has its own copy,
    /// so each key builds its own car.
    /// </summary>
    static void RegisterPrefabs()
    {
        foreach (CarSpec spec in Cars)
        {
            // Garage cars are built with race false: no PlayerCar, collider or rigidbody, only the
            // display and tuning parts.
            Engine.RegisterPrefab("Garage/" + spec.name, () => Car(spec, false));
            Engine.RegisterPrefab("Cars/" + spec.name, () => Car(spec, true));
        }
        RegisterRacePrefabs();
    }

    /// <summary>
    /// Placed at a local position under parent. When parent is null, Obj skips SetParent, so the
    /// position is in world space.
    /// </summary>
    static GameObject Mesh(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<MeshRenderer>();
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A car: body, stock wheels and wheel points, and its Tuning child with colours, stats, parts and lowrider.</summary>
    static GameObject Car(CarSpec spec, bool race)
    {
        // The root's name is the spec name, so a loaded car is named like its prefab key without
        // the folder.
        GameObject car = Obj(spec.name);
        car.tag = "Player";
        CarLocked carLocked = car.AddComponent<CarLocked>();
        carLocked.carLocked = spec.locked;
        carLocked.carPrice = spec.price;
        carLocked.realCarIndex = spec.realIndex;
        carLocked.tier = spec.tier;
        carLocked.garageOffsetY = 0.5f;
        UnitsCount units = car.AddComponent<UnitsCount>();
        units.carModePanelUnits = 3;
        units.tuningModePanelUnits = 3;
        // Race-only parts: the price and bonus life go to PlayerCar, and a 2 x 1.5 x 4.5 box sits
        // at the default centre.
        if (race)
        {
            PlayerCar playerCar = car.AddComponent<PlayerCar>();
            playerCar.carPrice = spec.price;
            playerCar.bonusLife = spec.bonusLife;
            car.AddComponent<BoxCollider>().size = V(2, 1.5f, 4.5f);
            car.AddComponent<Rigidbody>();
        }

        GameObject body = Mesh("Body", car.transform, V(0, 0.6f, 0));
        // Four corners, left and right at +1.4 z, then left and right at -1.4 z. Stock wheels and
        // wheel points are built from the same array, so index i of each sits at the same spot.
        Vector3[] wheelPos = { V(-0.9f, 0.3f, 1.4f), V(0.9f, 0.3f, 1.4f), V(-0.9f, 0.3f, -1.4f), V(0.9f, 0.3f, -1.4f) };
        GameObject[] stockWheels = wheelPos.Select((p, i) => Mesh("StockWheel" + i, car.transform, p)).ToArray();
        GameObject[] wheelPoints = wheelPos.Select((p, i) =>
        {
            GameObject point = Obj("WheelPoint" + i, car.transform);
            point.transform.localPosition = p;
            point.AddComponent<WheelAttachmentPoint>();
            return point;
        }).ToArray();

        GameObject tuning = Obj("Tuning", car.transform);
        tuning.tag = "Tuning";
        ColorSetting colors = Add<ColorSetting>("ColorSettings", tuning.transform);
        // Only the body is listed as colourable on the car itself; painted parts point at this
        // same setting in Category.
        colors.carColors = Palette.Take(spec.colors).ToArray();
        colors.colorableParts = new[] { body.transform };

        Upgrades upgrades = Add<Upgrades>("Upgrades", tuning.transform);
        upgrades.carId = spec.name;
        upgrades.carIndex = spec.realIndex;
        upgrades.veryLowSpeed = 40;
        upgrades.speedUp = 3;
        upgrades.minSpeed = spec.minSpeed; upgrades.maxSpeed = spec.maxSpeed;
        upgrades.minHandling = spec.minHandling; upgrades.maxHandling = spec.maxHandling;
        upgrades.minBraking = spec.minBraking; upgrades.maxBraking = spec.maxBraking;
        // One step value is used for speed, handling and braking alike.
        upgrades.upgradeSpeedValue = upgrades.upgradeHandlingValue = upgrades.upgradeBrakingValue = spec.step;

        // Front bumper: category index 0, three parts, locked, so parts 1 and 2 cost 1000 and
        // 2000. Bonnet: index 1, two parts, both free.
        Category(tuning.transform, spec, colors, CarPartCategories.BumperFront, 0, 3, true, V(0, 0.4f, 2.3f));
        Category(tuning.transform, spec, colors, CarPartCategories.Bonnet, 1, 2, false, V(0, 1.0f, 1.5f));

        // Wheels are built by hand because their parts differ. The stock part points at the
        // existing wheel meshes, and the store part attaches to the wheel points.
        CarPartCategory wheels = Add<CarPartCategory>("Wheels", tuning.transform);
        wheels.carPartCategoryName = CarPartCategories.Wheels;
        wheels.carPartCategoryIndex = 2;
        OriginalPart stock = WheelPart(wheels.transform, spec, 0, 0);
        stock.originalPart = stockWheels.Select(w => w.transform).ToArray();
        // Price 1500 makes WheelPart lock this part; store wheel numbers 0 to 3 line up with the
        // four wheel points.
        OriginalPart storeWheels = WheelPart(wheels.transform, spec, 1, 1500);
        storeWheels.isWheel = true;
        storeWheels.partNumInStore = new[] { 0, 1, 2, 3 };
        storeWheels.attachmentPoint = wheelPoints.Select(w => w.transform).ToArray();
        // WheelPart returns the OriginalPart, which sits on the same object as its CommonPart, so
        // GetComponent gets the part to list.
        wheels.parts = new[] { stock.GetComponent<CommonPart>(), storeWheels.GetComponent<CommonPart>() };

        LowRider lowRider = Add<LowRider>("LowRider", tuning.transform);
        // Four heights from 0 to 0.15, applied to the body, stock wheels and wheel points passed
        // below.
        lowRider.height = new[] { 0f, 0.05f, 0.1f, 0.15f };
        lowRider.car = body;
        lowRider.stockWheels = stockWheels;
        lowRider.wheelAttachPoints = wheelPoints;
        return car;
    }

    /// <summary>A category of painted parts: part 0 is the stock one; the others are free, or locked and priced.</summary>
    static void Category(Transform tuning, CarSpec spec, ColorSetting colors, CarPartCategories kind, int index, int count, bool locked, Vector3 at)
    {
        // The category object is named after the enum value, for example BumperFront, and its
        // parts BumperFront0, BumperFront1 and so on.
        CarPartCategory category = Add<CarPartCategory>(kind.ToString(), tuning);
        category.carPartCategoryName = kind;
        category.carPartCategoryIndex = index;
        category.parts = Enumerable.Range(0, count).Select(i =>
        {
            CommonPart part = Add<CommonPart>(kind.ToString() + i, category.transform);
            part.carPartCategoryName = kind;
            part.carPartIndex = i;
            part.carId = spec.name;
            // Trace for locked with count 3: part 0 is free at price 0, part 1 is locked at 1000,
            // part 2 is locked at 2000. When locked is false, every part is free and priced 0.
            part.tuneLocked = locked && i > 0;
            part.tunePrice = locked ? 1000 * i : 0;
            OriginalPart original = part.gameObject.AddComponent<OriginalPart>();
            // Each part gets its own mesh child at the same spot at, so all parts of a category
            // overlap.
            original.originalPart = new[] { Mesh("Mesh", part.transform, at).transform };
            original.colorable = true;
            original.colorSetting = colors;
            return part;
        }).ToArray();
    }

    /// <summary>
    /// The lock follows the price: only a priced wheel part is locked.
    /// </summary>
    static OriginalPart WheelPart(Transform category, CarSpec spec, int index, int price)
    {
        CommonPart part = Add<CommonPart>("Wheels" + index, category);
        part.carPartCategoryName = CarPartCategories.Wheels;
        part.carPartIndex = index;
        part.carId = spec.name;
        part.tuneLocked = price > 0;
        part.tunePrice = price;
        return part.gameObject.AddComponent<OriginalPart>();
    }
}
