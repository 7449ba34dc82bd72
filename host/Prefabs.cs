/*
 * Builds the game's prefabs. Each Engine.Prefab call names a folder and an object, and the code
 * then adds the tags, layers, colliders, rigidbodies, scripts and start-hidden children that the
 * scripts rely on. AddPrefabs is called from Boot and runs all the builders. Motor, Vehicle, Road,
 * Roads and Gold each build one kind of prefab, while Layered, Box and Trigger are the steps they
 * share. At and Hide come from the scene file and find or hide children by path, and every
 * collider center and size is in the object's local units.
 */
using UnityEngine;

/// <summary>
/// The prefabs, registered under the Resources paths and in the index order that ResourceManager
/// reads. Models and art are left out: a prefab holds the scripts, tags, layers, colliders and
/// start-hidden children that the scripts use.
/// </summary>
public static partial class Host
{
    const int Motors = 12;

    static void AddPrefabs()
    {
        for (int id = 1; id <= Motors; id++) Motor(id);
        for (int id = 1; id <= Motors; id++) At(Engine.Prefab("Prefab/MotorShow", "MotorShow" + id.ToString("00")), "MotorBody/Body").AddComponent<MeshRenderer>();
        float[] speeds = { 60, 70, 80, 90 };
        // Car0 to Car3 take the speeds in order: Car0 gets 60 and Car3 gets 90.
        for (int i = 0; i < speeds.Length; i++) Vehicle(i, speeds[i]);

        for (int i = 1; i <= 3; i++) Road("Prefab/Scene/Tunnel", "Tunnel1_" + i, false);
        // The last argument is the number of the segment that gets a level crossing. A value of 0
        // matches none because Roads counts from 1, so only Village_2 and Pastoral_2 have
        // crossings.
        Roads("Village/Normal", "Village", 3, 2);
        Roads("Village/Vice", "VillageVice", 2, 0);
        Roads("Valley/Normal", "Valley", 3, 0);
        Roads("Valley/Vice", "ValleyVice", 2, 0);
        Roads("Beach", "Beach", 2, 0);
        Roads("Bridge", "Bridge", 2, 0);
        Roads("Pastoral", "Pastoral", 2, 2);
        Roads("Universe", "Universe", 2, 0);

        Gold("GateGold", 1);
        Gold("Gold", 1);
        Gold("GoldBrick", 10);
        Gold("GoldBrickSmall", 5);
        Gold("GoldBrickBig", 20);
        Trigger(Engine.Prefab("Prefab/Items", "RandomItem"), Vector3.zero, Vector3.one).gameObject.AddComponent<RandomItem>();
        // The gate's trigger is centered 1 up with a height of 2, so it spans from the ground up
        // to 2.
        WarpGate gate = Trigger(Engine.Prefab("Prefab/Items", "WarpGate"), new Vector3(0, 1, 0), new Vector3(2, 2, 1)).gameObject.AddComponent<WarpGate>();
        gate.GateMaters = new[] { new Material("Gate") };

        Trigger(Engine.Prefab("Prefab/Props", "DashArea"), Vector3.zero, new Vector3(3, 1, 4)).gameObject.AddComponent<DashTrigger>();
        GameObject block = Engine.Prefab("Prefab/Props", "RoadBlock");
        // The road block is solid rather than a trigger, and its rigidbody can be pushed but not
        // turned.
        Layered(block, Tag.RoadBlock, Layer.RoadBlock);
        block.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        Box(block, new Vector3(0, 0.5f, 0), Vector3.one, false);
        GameObject spring = Engine.Prefab("Prefab/Props", "SpringBoard");
        spring.layer = LayerMask.NameToLayer(Layer.SpringBoard);
        Trigger(spring, Vector3.zero, new Vector3(3, 1, 4)).gameObject.AddComponent<SpringBoardTrigger>();
        Trigger(At(Engine.Prefab("Prefab/Props", "Station"), "Station"), new Vector3(0, 1, 0), new Vector3(16, 4, 2)).gameObject.AddComponent<StationTrigger>();
        GameObject train = Engine.Prefab("Prefab/Props", "Train");
        train.tag = Tag.Train;
        // The train runs along its own x, turned to cross the road from right to left.
        train.transform.rotation = Quaternion.Euler(0, 180, 0);
        // The train's solid box is 40 long along its own x, and its bottom sits at the origin.
        Box(train, new Vector3(0, 2, 0), new Vector3(40, 4, 4), false);
        At(train, "TrainHead").AddComponent<AudioSource>();

        Engine.Prefab("Prefab/Effect/Other", "Smoke");
        Engine.Prefab("Prefab/Effect/Other", "ExplodeEff").AddComponent<ParticleSystem>();
        Engine.Prefab("Prefab/Effect/Other", "Dust");
        Engine.Prefab("Prefab/Effect/Other", "Spark");
        GameObject pickup = Engine.Prefab("Prefab/Effect/Other", "PickupGoldEff");
        // Like the coins, the pickup effect's FollowCamera starts disabled.
        pickup.AddComponent<FollowCamera>().enabled = false;
        pickup.AddComponent<ParticleSystem>();

        Engine.Prefab("Prefab/UI", "Index").AddComponent<UISprite>();
        Engine.Prefab("Prefab/UI", "ShopItem");
        Engine.Prefab("Prefab/UI", "TaskItem");
    }

    /// <summary>
    /// Builds one playable bike: a player body with physics and its scripts, renderers on the model
    /// parts, two ragdoll bones, the item triggers and the hidden effect children.
    /// </summary>
    static void Motor(int id)
    {
        GameObject motor = Engine.Prefab("Prefab/Motor", "Motor" + id.ToString("00"));
        Layered(motor, Tag.Player, Layer.Player);
        // With x position and rotation frozen, physics can move the bike only in y and z.
        motor.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
        // The body box is centered 0.1 up with a height of 1.2, so it runs from -0.5 to 0.7.
        Box(motor, new Vector3(0, 0.1f, 0), new Vector3(1, 1.2f, 2), false);
        motor.AddComponent<CharacterController>();
        Motor body = motor.AddComponent<Motor>();
        body.NormalMat = new Material("Normal");
        body.EidolonMat = new Material("Eidolon");
        body.NormalMat_Man = new Material("Normal_Man");
        body.EidolonMat_Man = new Material("Eidolon_Man");
        motor.AddComponent<MotorControl>();
        motor.AddComponent<Player>();
        motor.AddComponent<AnimatorControl>();
        motor.AddComponent<RagdollHelper>();
        foreach (string part in new[] { "Body", "Wheel_Front", "Wheel_Back", "Man/Body" })
        {
            At(motor, "MotorBody/" + part).AddComponent<MeshRenderer>();
        }
        // The rider's root and upper spine are the only bones that get a rigidbody and a 0.4 box.
        foreach (string part in new[] { "MotorBody/Man/Bip002", "MotorBody/Man/Bip002/Bip002 Pelvis/Bip002 Spine/Bip002 Spine1" })
        {
            GameObject bone = At(motor, part);
            bone.AddComponent<Rigidbody>();
            Box(bone, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), false);
        }
        // The item triggers reach ahead of the bike: the bumper's box covers z 0.7 to 1.7, and the
        // sweeper's box covers z 1 to 3 and is 3 wide.
        Trigger(At(motor, "Item/Bumper"), new Vector3(0, 0.5f, 1.2f), new Vector3(1.6f, 1.5f, 1)).gameObject.AddComponent<BumperTrigger>();
        Trigger(At(motor, "Item/Sweeper"), new Vector3(0, 0.5f, 2), new Vector3(3, 2, 2)).gameObject.AddComponent<SweeperTrigger>();
        // The repel field gets a trigger box but no script here.
        Trigger(At(motor, "Item/RepelField"), Vector3.zero, new Vector3(8, 3, 8));
        SphereCollider magnet = At(motor, "Item/Magnet").AddComponent<SphereCollider>();
        magnet.isTrigger = true;
        magnet.radius = 8;
        magnet.gameObject.AddComponent<MagnetTrigger>();
        Box(At(motor, "Colliders"), new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2), false);
        // Each of these starts inactive until a script turns it on.
        Hide(motor, "Item/Bumper", "Item/Sweeper", "Item/RepelField", "Item/Magnet", "Colliders", "MotorBody/NO2Eff",
             "Effect/MagnetEff", "Effect/PileupEff", "Effect/RepelFieldEff", "Effect/RubEffL", "Effect/RubEffR",
             "Effect/ShockwaveEff", "Effect/SpeedWindEff", "Effect/SprayEff");
    }

    static void Vehicle(int index, float speed)
    {
        GameObject car = Engine.Prefab("Prefab/Vehicle", "Car" + index);
        Layered(car, Tag.Vehicle, Layer.Vehicle);
        // Only z, along the road, is left free for physics to move.
        car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        Box(car, new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 4), false);
        car.AddComponent<Vehicle>().speed = speed;
        // Looked up only so that the Shadow child exists; the result is not kept.
        At(car, "Shadow");
        At(car, "ExplodeEff").AddComponent<ParticleSystem>();
        At(car, "BurnEff").AddComponent<ParticleSystem>();
        Hide(car, "Vehicle/Light_Left", "Vehicle/Light_Right", "ExplodeEff", "BurnEff");
        // ComboTrigger sizes its own box across the lanes beside the car.
        Trigger(At(car, "Area/Combo"), Vector3.zero, Vector3.one).gameObject.AddComponent<ComboTrigger>();
        // The swap area is 12 wide and sits 15 ahead of the car's origin.
        Trigger(At(car, "Area/Swap"), new Vector3(0, 1, 15), new Vector3(12, 2, 2)).gameObject.AddComponent<SwapRoadTrigger>();
    }

    /// <summary>Road segments 50 long, from their position forward.</summary>
    static void Roads(string folder, string name, int count, int crossing)
    {
        for (int i = 1; i <= count; i++) Road("Prefab/Scene/" + folder, name + "_" + i, i == crossing);
    }

    static void Road(string path, string name, bool crossing)
    {
        GameObject road = Engine.Prefab(path, name);
        GameObject ground = At(road, "Ground");
        Layered(ground, Tag.Ground, Layer.Ground);
        // A center z of 25 with a length of 50 covers z 0 to 50. A center y of -0.2 with a height
        // of 0.5 puts the top at 0.05.
        Box(ground, new Vector3(0, -0.2f, 25), new Vector3(16, 0.5f, 50), false);
        // The walls are triggers 1 thick at x ±6.5, so their inner faces sit at ±6, inside the
        // 16-wide ground.
        Trigger(At(road, "WallLeft"), new Vector3(-6.5f, 1, 25), new Vector3(1, 3, 50)).gameObject.AddComponent<WallTrigger>();
        Trigger(At(road, "WallRight"), new Vector3(6.5f, 1, 25), new Vector3(1, 3, 50)).gameObject.AddComponent<WallTrigger>();
        if (!crossing) return;

        // A level crossing: the train comes 25 past the crossing object, across the road.
        GameObject cross = At(road, "Crossing");
        // TrainTrigger sits at the crossing object and CrossTrigger sits 25 further on; both are
        // 14 wide.
        Trigger(At(cross, "TrainTrigger"), new Vector3(0, 1, 0), new Vector3(14, 3, 2)).gameObject.AddComponent<TrainTrigger>();
        Trigger(At(cross, "CrossTrigger"), new Vector3(0, 1, 25), new Vector3(14, 3, 2)).gameObject.AddComponent<CrossTrigger>();
        foreach (string side in new[] { "PileLeft", "PileRight" })
        {
            // The piles go to x -7.5 or 7.5 at z 22, which is 3 short of CrossTrigger.
            At(cross, side).transform.localPosition = new Vector3(side == "PileLeft" ? -7.5f : 7.5f, 0, 22);
            GameObject fence = At(cross, side + "/Fence");
            fence.tag = Tag.Fence;
            // The fence is kinematic, so it keeps its place while its box still collides.
            fence.AddComponent<Rigidbody>().isKinematic = true;
            Box(fence, new Vector3(0, 1, 0), new Vector3(0.5f, 2, 0.5f), false);
        }
        At(cross, "TrafficLight/GreenLight");
        // The green light is only looked up and the red one starts hidden, so a crossing shows
        // green first.
        Hide(cross, "TrafficLight/RedLight");
    }

    static void Gold(string name, int count)
    {
        GameObject gold = Engine.Prefab("Prefab/Items", name);
        gold.tag = Tag.Gold;
        Trigger(gold, Vector3.zero, Vector3.one);
        gold.AddComponent<Gold>().count = count;
        gold.AddComponent<FollowCamera>().enabled = false;
    }

    static void Layered(GameObject go, string tag, string layer)
    {
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
    }

    /// <summary>
    /// Adds a box collider with the given local center and size, and returns it so callers can
    /// chain on it.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static BoxCollider Trigger(GameObject go, Vector3 center, Vector3 size)
    {
        return Box(go, center, size, true);
    }
}
