using DefineEnum;
using MyGame;
using UnityEngine;
using Xunit;

public class GlobalWorkTests : Scene
{
	static GlobalWork NewGlobalWork() { return new GameObject("GlobalWork").AddComponent<GlobalWork>(); }

	[Fact]
	public void AwakeSetsUpTheGameOnce()
	{
		var gw = NewGlobalWork();

		Assert.True(gw.isInit1st);
		Assert.Equal(LANGUAGE.ENGLISH, gw.language);
		Assert.Equal(LANGUAGE.ENGLISH, InputController.Instance.Language);
		Assert.NotEmpty(gw.titleBarName);
		Assert.Equal(44, gw.siMission.Length);
		Assert.NotNull(gw.vibrationData);
		Assert.NotNull(gw.monoData[6]);
		Assert.NotNull(gw.monoData[28]);
		Assert.NotNull(gw.monoData[31]);
		Assert.Null(gw.monoData[1]);
		Assert.Null(gw.monoData[29]);

		var missions = gw.siMission;
		gw.language = LANGUAGE.FRENCH;
		gw.Awake();
		Assert.Same(missions, gw.siMission);
		Assert.Equal(LANGUAGE.FRENCH, gw.language);
	}

	[Theory]
	[InlineData("japanese", LANGUAGE.JAPANESE)]
	[InlineData("french", LANGUAGE.FRENCH)]
	[InlineData("german", LANGUAGE.GERMAN)]
	[InlineData("italian", LANGUAGE.ITALIAN)]
	[InlineData("spanish", LANGUAGE.SPANISH)]
	[InlineData("tchinese", LANGUAGE.ENGLISH)]
	[InlineData("klingon", LANGUAGE.ENGLISH)]
	public void SteamLanguageChoosesTheLanguage(string steam, LANGUAGE expected)
	{
		var english = NewGlobalWork().titleBarName;
		Host.Reset();
		Steamworks.SteamApps.language = steam;

		var gw = NewGlobalWork();

		Assert.Equal(expected, gw.language);
		Assert.Equal(expected, InputController.Instance.Language);
		Assert.Equal(expected == LANGUAGE.JAPANESE, gw.titleBarName != english);
	}

	[Fact]
	public void SetRandomMissionStepsThroughTheVersusTable()
	{
		var gw = NewGlobalWork();
		int[] table = { 3,0,4,1,2, 4,0,2,3,1, 1,4,3,0,2, 4,3,0,2,1, 0,3,2,4,1, 3 };
		gw.playMission = GAMEINFO_MIS.GAMEINFO_VS_07;

		foreach (var offset in table)
		{
			gw.SetRandomMission();
			Assert.Equal(31 + offset, (int)gw.playMission);
		}

		gw.playMission = GAMEINFO_MIS.GAMEINFO_MIS_06;
		gw.SetRandomMission();
		Assert.Equal(GAMEINFO_MIS.GAMEINFO_MIS_06, gw.playMission);
	}

	[Fact]
	public void LoadMissionDataLoadsTheDefaultMission()
	{
		var gw = NewGlobalWork();

		gw.LoadMissionData();

		Assert.Equal(1.0f, gw.fSpeedMulRatioF);
		Assert.Equal(0.8f, gw.fAccelMulRatioB);
		Assert.Equal(0.3f, gw.cameraDelayY);
		Assert.Equal(0.4f, gw.cameraDelayZ);
		Assert.Equal("S01", gw.stageID);
		Assert.Equal("S01_A1", gw.areaID);
		Assert.Equal(new[] { 100f, 10f, 300f }, new[] { gw.f32ClearDiameter, gw.f32StartDiameter, gw.f32MaxDiameter });
		Assert.Equal(1, gw.u16ClearCheckCount);
		Assert.Equal(3, gw.areaNum);
		Assert.Equal("Roll it up!", gw.msgMissionStart);
		Assert.Equal("A new record.", gw.msgMissionArrive[1]);
		Assert.Equal("Much bigger.", gw.msgMissionUnder[1]);
		Assert.Equal("The way is open.", gw.msgAreaChange[0]);
		Assert.Equal(0.5f, gw.missionMeteorTime);
		Assert.Equal(GI_GAMETYPE.GI_GAMETYPE_N, gw.u8GameType);
		Assert.Equal(new[] { 100f, 150f, 200f, 250f }, gw.ratingDiameter);
		Assert.Equal(60f, gw.changeArea[1]);
		Assert.Equal("S01_P2", gw.missionPropSceneName[1]);
		Assert.Equal("Good.", gw.msgMissionResult[0]);
		Assert.Equal("Caught another.", gw.msgMissionPropCatchB[0]);
		Assert.Equal("Make it 100 cm.", gw.msgMissionKadai);
		Assert.Equal(GAMEINFO_MODE.GAMEINFO_MODE_1P, gw.u8GameInfoMode);
		var message = gw.objMessage;
		Assert.True(message.activeSelf);

		gw.stageID = "changed";
		gw.u16CatchCountB = 5;
		gw.siMission[6].u8SwPresent = 1;
		gw.LoadMissionData();

		Assert.Equal("changed", gw.stageID);
		Assert.Equal(0, gw.u16CatchCountB);
		Assert.Equal("Make it as big as you can.", gw.msgMissionKadai);
		Assert.Same(message, gw.objMessage);
	}

	[Fact]
	public void VersusMissionEntersVersusModeAndKeepsTheDiameters()
	{
		var gw = NewGlobalWork();
		gw.LoadMissionData();
		gw.playMission = GAMEINFO_MIS.GAMEINFO_VS_00;
		gw.SetRandomMission();

		gw.LoadMissionData();

		Assert.Equal(GAMEINFO_MIS.GAMEINFO_VS_03, gw.playMission);
		Assert.Equal("V03", gw.stageID);
		Assert.Equal(GAMEINFO_MODE.GAMEINFO_MODE_VS, gw.u8GameInfoMode);
		Assert.Equal(Define.ON, gw.u8Entry[1]);
		Assert.Equal(GI_GAMETYPE.GI_GAMETYPE_X, gw.u8GameType);
		Assert.Equal(new[] { 100f, 10f, 300f }, new[] { gw.f32ClearDiameter, gw.f32StartDiameter, gw.f32MaxDiameter });
		Assert.Equal(3, gw.areaNum);
	}

	[Fact]
	public void UnlistedClearTypeKeepsTheGameType()
	{
		var gw = NewGlobalWork();
		gw.LoadMissionData();
		gw.missionData.GetMissionParam(31).CLEAR_TYPE = "?";
		gw.playMission = GAMEINFO_MIS.GAMEINFO_VS_00;

		gw.LoadMissionData();

		Assert.Equal("V00", gw.stageID);
		Assert.Equal(GI_GAMETYPE.GI_GAMETYPE_N, gw.u8GameType);
	}

	[Fact]
	public void MessageObjectIsMadeOnceFromThePrefab()
	{
		var gw = NewGlobalWork();

		gw.InitObjMessageSwitch();
		var message = gw.objMessage;
		message.SetActive(false);
		gw.InitObjMessage();

		Assert.Equal("GameMessage(Clone)", message.name);
		Assert.Same(message, gw.objMessage);
		Assert.False(message.activeSelf);

		Object.Destroy(message);
		gw.InitObjMessage();
		Assert.NotSame(message, gw.objMessage);
		Assert.True(gw.objMessage.activeSelf);
	}

	[Fact]
	public void TvMaterialIsSharedUntilReplacedOrReleased()
	{
		var gw = NewGlobalWork();

		var first = gw.GetTvMaterial();
		Assert.Same(first, gw.GetTvMaterial("TVMaterialCollection"));
		Assert.Equal("TVMaterial", first.name);
		Assert.True(gw.isActiveTvMaterial);

		var forced = gw.GetTvMaterial("TVMaterialCollection", true);
		Assert.True(first == null);
		Assert.Equal("TVMaterialCollection", forced.name);

		gw.ReleaseTvMaterial();
		Assert.True(forced == null);
		Assert.False(gw.isActiveTvMaterial);
	}

	static Material NewMaterial(string name, string shader, string property = null, float value = 0f)
	{
		var m = new Material(Shader.Find(shader)) { name = name };
		if (property != null)
			m.SetFloat(property, value);
		return m;
	}

	static T Child<T>(GameObject root, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(root.transform);
		return go.AddComponent<T>();
	}

	[Fact]
	public void SetNiceShaderSwapsOnlyTheMaterialsItShould()
	{
		var gw = NewGlobalWork();
		var nice = Shader.Find("NiceCollectionMono");
		var root = new GameObject("Mono");
		var light = Child<ParticleSystem>(root, "Ef_Light");
		light.gameObject.AddComponent<Renderer>().sharedMaterial = NewMaterial("Spark", "Particles/Additive");
		var other = Child<ParticleSystem>(root, "Ef_Smoke");
		var tv = Child<Renderer>(root, "TV01_C_M_a");
		var soccer = Child<Renderer>(root, "SOCCER0302_G_M");
		var body = Child<Renderer>(root, "Body");
		var fade = NewMaterial("Glass", "Standard", "_Mode", 3);
		var glow = NewMaterial("Glow", "Particles/Additive", "_ZWrite", 1);
		var jelly = NewMaterial("SEAJELLY01_C", "Standard", "_Mode", 3);
		var water = NewMaterial("Water", "Legacy/Transparent/Diffuse");
		var ouji = NewMaterial("OUJI_BODY", "Standard");
		var plain = NewMaterial("Wood", "Standard", "_Mode", 0);
		var sharedMaterials = new[] { fade, glow, jelly, water, ouji, plain };
		body.sharedMaterials = sharedMaterials;
		root.SetActive(false);

		gw.SetNiceShader(root, nice);

		Assert.Equal(ParticleSystemScalingMode.Hierarchy, light.main.scalingMode);
		Assert.True(light.main.useUnscaledTime);
		Assert.False(other.main.useUnscaledTime);
		Assert.Equal("Spark", light.gameObject.GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("TVMaterialCollection", tv.sharedMaterial.name);
		Assert.Same(gw.matTV, soccer.sharedMaterial);
		var m = body.sharedMaterials;
		Assert.Equal("Glass", m[0].name);
		Assert.Same(gw.shaderNiceCollectionMonoTransparent, m[0].shader);
		Assert.Same(gw.shaderNiceCollectionMonoTransparentAdd, m[1].shader);
		Assert.Equal(0f, m[1].GetFloat("_ZWrite"));
		Assert.Same(gw.shaderNiceCollectionMonoTransparent, m[2].shader);
		Assert.Equal(0f, m[2].GetFloat("_Cutoff"));
		Assert.Same(gw.shaderNiceCollectionMonoTransparent, m[3].shader);
		Assert.Same(nice, m[4].shader);
		Assert.Same(plain, m[5]);
		for (int i = 0; i < 5; i++)
			Assert.NotSame(sharedMaterials[i], m[i]);
		Assert.Equal(1f, glow.GetFloat("_ZWrite"));
		Assert.Equal("Standard", ouji.shader.name);
		Assert.False(jelly.HasProperty("_Cutoff"));
	}

	[Fact]
	public void InitItokoLoadsTheCousinsOnce()
	{
		var gw = NewGlobalWork();

		gw.InitItoko();
		var cousins = gw.objItoko;
		gw.InitItoko();

		Assert.Same(cousins, gw.objItoko);
		Assert.Equal(24, cousins.Length);
		Assert.Equal("ouji01", cousins[0].name);
		Assert.Equal("ouji24", cousins[23].name);
	}

	[Fact]
	public void IEInitItokoLoadsOneCousinAFrame()
	{
		var gw = NewGlobalWork();

		gw.StartCoroutine(gw.IEInitItoko());
		Assert.NotNull(gw.objItoko[0]);
		Assert.Null(gw.objItoko[1]);

		Frames(1);
		Assert.Equal("ouji02", gw.objItoko[1].name);
		Assert.Null(gw.objItoko[2]);

		Frames(22);
		Assert.Equal("ouji24", gw.objItoko[23].name);
	}
}
