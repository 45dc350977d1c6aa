// The start: does the engine's part (scene set-up and the frame loop) with the stand-ins, then
// calls the scripts' jobs as the rest of the game would, printing what each did.
using System;
using DefineEnum;
using MyGame;
using UnityEngine;

// The first argument sets the language SteamApps reports, and "english" is used when there is
// none. The second argument, if given, sets persistentDataPath, which moves every save and
// settings file into that folder.
Steamworks.SteamApps.language = args.Length > 0 ? args[0] : "english";
if (args.Length > 1)
	Application.persistentDataPath = args[1];
// Layers 8 and 9 get names, so LayerMask.NameToLayer("Prop") gives 8 and NameToLayer("PlayerProp")
// gives 9 instead of -1.
LayerMask.layers[8] = "Prop";
LayerMask.layers[9] = "PlayerProp";
// Both players are registered and Rewired is marked ready before any component is created, so the
// pads find Player0 and Player1 when they start.
Rewired.ReInput.players.AddPlayer("Player0");
Rewired.ReInput.players.AddPlayer("Player1");
Rewired.ReInput.isReady = true;

var gw = new GameObject("GlobalWork").AddComponent<GlobalWork>();
// Counts only the monoData entries that are not null, which is how many mono records were actually
// loaded.
Console.WriteLine($"language: {gw.language}, title: {gw.titleBarName}, mono data loaded: {Array.FindAll(gw.monoData, d => d != null).Length}");

// Creates a named GameObject under parent and hands back its Transform; a null parent leaves it at
// the root.
Transform Child(string name, Transform parent)
{
	var go = new GameObject(name);
	go.transform.SetParent(parent);
	return go.transform;
}
// Objects start inactive so their private fields can be set before they wake; the activation loop
// below then turns all three on together.
GameObject Inactive(string name, Transform parent = null)
{
	var go = Child(name, parent).gameObject;
	go.SetActive(false);
	return go;
}
var stage = new GameObject("Stage");
var navi = Child("Navigation", stage.transform).gameObject.AddComponent<KinokoFoolNavigation>();
// Four waypoints on the corners of a 3 by 3 square; they become the navigation's children, which
// serve as its route points.
foreach (var p in new[] { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 3), new Vector3(3, 0, 3) })
	Child("Point", navi.transform).localPosition = p;
var kinoko = Inactive("Kinoko", Child("Group", Child("Area", stage.transform)));
var mover = kinoko.AddComponent<KinokoMover>();
Host.SetField(mover, "_kinokoNavi", navi);
mover._go_parent = kinoko;
mover.animator_ouji = kinoko.AddComponent<Animator>();

var rotator = Inactive("Rotator").AddComponent<Rotator>();
Host.SetField(rotator, "rotationAxis", new Vector3(0, 1, 0));
Host.SetField(rotator, "rotationSpeed", 30f);
var rotate = new GameObject("Rotate").AddComponent<Rotate>();
var caution = Inactive("SaveCaution").AddComponent<SaveCaution>();
var cautionText = new GameObject("CautionText");
Host.SetField(caution, "obj", new[] { cautionText });
Host.SetField(caution, "time", 2f);
foreach (var go in new[] { kinoko, rotator.gameObject, caution.gameObject })
	go.SetActive(true);

var pad = InputController.Instance.gameObject.GetComponent<InputPadRewired>();
// Runs 50 frames of 0.1 s each, 5 s in all. Z is held from frame 10 through 19, so the 1.0 s line
// shows it held and the 2.0 s line does not, because the key is cleared before frame 20 runs.
for (int frame = 1; frame <= 50; frame++)
{
	if (frame == 10)
		Input.keys.Add(KeyCode.Z);
	if (frame == 20)
		Input.keys.Clear();
	Host.RunFrame(0.1f);
	if (frame % 10 == 0)
		Console.WriteLine($"{frame * 0.1f:F1}s: character at {kinoko.transform.localPosition}, rotator {rotator.transform.rotation}, rotate {rotate.transform.rotation}, caution shown: {cautionText.activeSelf}, player 0 buttons: {pad.Button} (confirm: {pad.IsSelect})");
}

void PrintMission()
{
	gw.LoadMissionData();
	Console.WriteLine($"mission {gw.playMission}: stage {gw.stageID}, diameters clear {gw.f32ClearDiameter} start {gw.f32StartDiameter} max {gw.f32MaxDiameter}, type {gw.u8GameType}, mode {gw.u8GameInfoMode}");
}
PrintMission();
gw.playMission = GAMEINFO_MIS.GAMEINFO_VS_00;
gw.SetRandomMission();
PrintMission();

SaveManager2.Save(gw, SaveManager2.Slot.ONE);
var data = new SaveManager2.SaveData();
// Init comes before Load, so data has its arrays and defaults even when Load fails and returns
// false.
data.Init();
bool loaded = SaveManager2.Load(ref data, SaveManager2.Slot.ONE);
SaveManager2.SetSaveData(ref data, gw);
SaveManager2.LoadBytes(out var bytes, SaveManager2.Slot.ONE);
Console.WriteLine($"slot ONE: loaded {loaded}, {bytes.Length} bytes, size check {SaveManager2.FileSizeCheck(SaveManager2.Slot.ONE)}, saved {new string(gw.saveYMD)} {new string(gw.saveTime)}");

var manager = new GameObject("SaveManager").AddComponent<SaveManager>();
manager.slotData.title = "example";
manager.slotData.katamariSize = 120;
manager.Save(0);
// Destroys the first manager so the second one starts with its own fresh slotData; the printed
// title and size are then what Load(0) put there.
UnityEngine.Object.Destroy(manager.gameObject);
manager = new GameObject("SaveManager").AddComponent<SaveManager>();
manager.Load(0);
Console.WriteLine($"SaveManager slot 0: {manager.slotData.title}, size {manager.slotData.katamariSize}");
