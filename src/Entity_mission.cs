/*
 * Holds the mission table as a list of rows. Most values in a row are kept as text; ratings, area
 * changes, scene names, result and catch texts and camera settings are fixed-length arrays. As a
 * ScriptableObject it can be filled from an asset, and GetMissionParam hands out a row by its list
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッション表
/// Row 0 holds the movement and camera tuning values; the other rows are indexed by mission number.
/// </summary>
public class Entity_mission : ScriptableObject
{
	public List<Param> param = new List<Param>();

	/// <summary>
	/// There is no bound check, so a negative number, or one at or past param.Count, throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public Param GetMissionParam(int no)
	{
		return param[no];
	}

	[Serializable]
	public class Param
	{
		public string STAGE_ID;
		public string AREA_ID;
		public string CLEAR_DIAMETER;
		public string START_DIAMETER;
		public string MAX_DIAMETER;
		public string CLEAR_CHECK;
		public string AREA_NUM;
		public string START_MESSAGE;
		public string FINISH_MESSAGE;
		public string ARRIVE;
		public string ARRIVE_NEW;
		public string START_STAGE;
		public string ITEM;
		public string METEOR;
		public string UNDER_MESSAGE1;
		public string UNDER_MESSAGE2;
		public string UNDER_MESSAGE3;
		public string UNDER_MESSAGE4;
		public string UNDER_MESSAGE5;
		public string AREA_CHANGE1;
		public string AREA_CHANGE2;
		public string AREA_CHANGE3;
		public string AREA_CHANGE4;
		public string CLEAR_TYPE;
		public string SEL_KADAI_PRE;
		public string SEL_KADAI;
		public float[] RATING_DIAMETER = new float[4];
		public float[] AREA_CHANGE = new float[8];
		public string[] PROP_SCENE_NAME = new string[5];
		public string[] RESULT = new string[11];
		public string[] PROP_CATCH_A = new string[10];
		public string[] PROP_CATCH_B = new string[10];
		public float[] FOCUS_DISTANCE = new float[3];
		public float[] APERTURE = new float[3];
		public float[] FOCAL_LENGTH = new float[3];
		public float[] CAMERA_FOV = new float[3];
	}
}
