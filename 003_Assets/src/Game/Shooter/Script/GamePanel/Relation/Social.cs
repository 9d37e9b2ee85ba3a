/*
 * Plain data holder for one social entry: guids, a name and integer profile fields, all left at
 * their default values.
 */
using UnityEngine;
using ElsaFen;
using SHOOTER;

namespace SHOOTER
{
	public class Social
	{

		public ulong guid;
		public ulong player_guid;
		public ulong target_guid;
		public string name;
		public int cup;
		public int avatar;
		public int toukuang;
		public int level;
		public int sex;
		public int stype;
		public int gold;
		public int verify;

		public Social()
		{
			
		}


	}
}
