/*
 * Holds mutable per-effect data: a time, four positions, an object, state, id, and a callback with
 * its arguments.
 */
using System;
using UnityEngine;

namespace SHOOTER
{
	public class Eff_parm
	{
		public float time;
		public Vector3 pos1;
		public Vector3 pos2;
		public Vector3 pos3;
		public Vector3 pos4;
		public GameObject obj;
		public int state;
		public int id;
		public float st;
		public Action<object[]> func;
		public object[] param;
	}
}
