/*
 * Builds and manages the character models shown under the resource manager's UnitRoot. It keeps a
 * single rotatable main role, a single "show" role that appears one second after a creation
 * effect, a list of extra UI roles, and fashion effects. Every role gets a weapon on bone
 * "Bone001" through change_static_part, and that bone is hidden on creation. WeaponShow turns the
 * weapon bone back on once the unit's can_tiox(0.2f) returns true. The weapon resource is a
 * default unless fashion slot 2 is set, while slots 0 and 1 drive AddFashion. AddShowRole stores
 * the template in role_temp and the timer-driven ShowRole reads it later, so that field is shared
 * state between the two calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
	public class HallScene : Tool.Singleton<HallScene>
	{
		private GameObject role_unit_;
		private GameObject role_unit_weapon_;
		private int role_id_;
		/// <summary>
		/// Y rotation of the main role in degrees; Roll subtracts from it, and RemoveRole and Init
		/// reset it to -45.
		/// </summary>
		private float role_angle_ = -45f;
		private List<GameObject> ui_role_units = new List<GameObject>();
		private List<GameObject> ui_role_weapons = new List<GameObject>();
		private GameObject role_show_unit_;
		private GameObject role_show_unit_weapon_;
		/// <summary>
		/// Template shared by AddUIRole, AddShowRole and ShowRole; each Add call overwrites it, and
		/// ShowRole uses whatever was stored last.
		/// </summary>
		private t_role role_temp;
		private List<GameObject> show_fashion_ = new List<GameObject>();

		/// <summary>
		/// A null argument falls back to the template of the player's active role; if that template
		/// id is already shown, nothing is rebuilt.
		/// </summary>
		public void AddRole(t_role role_temp)
		{
			if (role_temp == null)
			{
				role_temp = Config.get_t_role(self.get_role(self.player.role_on).template_id);
			}

			if (role_id_ != role_temp.id)
			{
				RemoveRole();

				role_unit_ = LuaHelper.GetResManager().CreateUnit(role_temp.res, true);
				// ChangeWeapon must run after role_unit_ is assigned, because it does nothing
				// while role_unit_ is null.
				ChangeWeapon();
                role_unit_.transform.parent = LuaHelper.GetResManager().UnitRoot;
                role_unit_.transform.localPosition = Vector3.zero;
                role_unit_.transform.localScale = Vector3.one;
				role_unit_.transform.localEulerAngles = new Vector3(0, role_angle_, 0);
				// The weapon bone is cached and hidden here so that WeaponShow can reveal it
				// later.
				role_unit_weapon_ = role_unit_.GetComponent<unit>().get_bone("Bone001").gameObject;
				role_unit_weapon_.SetActive(false);
				role_unit_.GetComponent<unit>().action("start");
				// Uses element 1 of yy, so that array needs at least two entries.
				role_unit_.GetComponent<unit>().play_sound(role_temp.yy[1], role_unit_);

				// Recording the id last makes a later call with the same template a no-op.
				role_id_ = role_temp.id;
			}
		}
		
		/// <summary>
		/// Picks the default weapon resource, or the show resource of the fashion in slot 2 when
		/// that slot is nonzero.
		/// </summary>
		public void ChangeWeapon()
		{
			if (role_unit_ != null)
			{
				string res_effect = "sn_shp002_show";

				if (self.player.fashion_on[2] != 0)
				{
					res_effect = Config.get_t_fashion(self.player.fashion_on[2]).show;
				}

				role_unit_.GetComponent<unit>().change_static_part("weapon", res_effect, "Bone001");
			}
		}
		
		/// <summary>
		/// Applies the same weapon choice as ChangeWeapon, but to the show role; ShowRole calls it
		/// right after creating that unit.
		/// </summary>
		public void ChangeShowWeapon()
		{
			if (role_show_unit_ != null)
			{
				string res_effect = "sn_shp002_show";

				if (self.player.fashion_on[2] != 0)
				{
					res_effect = Config.get_t_fashion(self.player.fashion_on[2]).show;
				}

				role_show_unit_.GetComponent<unit>().change_static_part("weapon", res_effect, "Bone001");
			}
		}
		
		/// <summary>
		/// Rebuilds effects for fashion slots 0 and 1. Type 1 is placed at (1, 0.7, 0) and type 2
		/// at the origin; other types keep the local position they have after reparenting.
		/// </summary>
		public void AddFashion()
		{
			// Clearing first stops repeated calls from stacking duplicate effects.
			RemoveFashion();

			for(int i = 0; i < 2; i++)
			{
				if (self.player.fashion_on[i] != 0)
				{
					t_fashion fashion = Config.get_t_fashion(self.player.fashion_on[i]);

					GameObject effect_obj = LuaHelper.GetResManager().CreateEffect(fashion.show, false);
					effect_obj.transform.parent = LuaHelper.GetResManager().UnitRoot;
					if (fashion.type == 1)
					{
						effect_obj.transform.localPosition = new Vector3(1, 0.7f, 0);
					}
					else if (fashion.type == 2)
					{
						effect_obj.transform.localPosition = new Vector3(0, 0, 0);
					}
					effect_obj.transform.localScale = Vector3.one;
					
					show_fashion_.Add(effect_obj);
				}
			}
		}

		public void RemoveFashion()
		{
			for(int i=0;i< show_fashion_.Count;i++)
			{
                GameObject.Destroy(show_fashion_[i]);
			}
			show_fashion_.Clear();
		}

		public void RemoveRole()
		{
			if (role_unit_ != null)
			{
                GameObject.Destroy(role_unit_);
				role_unit_ = null;
				role_unit_weapon_ = null;
				// Resetting the id to 0 lets AddRole spawn the same template again.
				role_id_ = 0;
			}

			role_angle_ = -45;
		}

		/// <summary>
		/// For example, an angle of -45 with a delta of 10 becomes -55; the call is ignored when
		/// there is no main role.
		/// </summary>
		public void Roll(float delta)
		{
            if (role_unit_ != null)
			{
				role_angle_ -= delta;
				role_unit_.transform.localEulerAngles = new Vector3(0, role_angle_, 0);
			}
		}

		/// <summary>
		/// Appends the unit and its hidden weapon bone at the same index, keeping both lists
		/// parallel for WeaponShow; the default facing is a Y rotation of -45.
		/// </summary>
		public void AddUIRole(int id, Vector3 pos, Vector3? angle = null)
		{
			if (!angle.HasValue)
			{
				angle = new Vector3(0, -45, 0);
			}
			
			role_temp = Config.get_t_role(id);
			// An id with no template adds nothing to either list.
			if (role_temp != null)
			{
				GameObject unit_obj = LuaHelper.GetResManager().CreateUnit(role_temp.res, true);
				unit_obj.transform.parent = LuaHelper.GetResManager().UnitRoot;
				unit_obj.transform.localPosition = pos;
				unit_obj.transform.localEulerAngles = angle.Value;
				unit_obj.transform.localScale = Vector3.one;
				
				string res_effect = "sn_shp002_show";
	
				if (self.player.fashion_on[2] != 0)
				{
					res_effect = Config.get_t_fashion(self.player.fashion_on[2]).show;
				}

				unit_obj.GetComponent<unit>().change_static_part("weapon", res_effect, "Bone001");
				
				GameObject weapon = unit_obj.GetComponent<unit>().get_bone("Bone001").gameObject;
				weapon.SetActive(false);
				
				unit_obj.GetComponent<unit>().action("start");
				ui_role_units.Add(unit_obj);
				ui_role_weapons.Add(weapon);
			}
		}
		
		public void RemoveUIRole()
		{
			for(int i=0;i< ui_role_units.Count;i++)
			{
                GameObject.Destroy(ui_role_units[i]);
			}
			ui_role_units.Clear();
			// The weapons are bones inside the units just destroyed, so clearing this list is
			// enough.
			ui_role_weapons.Clear();
		}

		/// <summary>
		/// Plays a creation effect at (50, 0, 0), destroys it after 3 seconds, and creates the role
		/// one second later through the "HallScene" timer.
		/// </summary>
		public void AddShowRole(int id)
		{
			RemoveShowRole();
			
			role_temp = Config.get_t_role(id);
			if (role_temp != null)
			{
				GameObject effect = LuaHelper.GetResManager().CreateEffect("Unit_createCharacter", false);
				Transform effect_tr = effect.transform;
                effect_tr.parent = LuaHelper.GetResManager().UnitRoot;
                effect_tr.localPosition = new Vector3(50, 0, 0);
                effect_tr.localEulerAngles = new Vector3(0, 0, 0);
                effect_tr.localScale = Vector3.one;
                
                GameObject.Destroy(effect, 3);
				
				// Removing the timer first leaves only one pending ShowRole call.
				LuaHelper.GetTimerManager().RemoveTimer("HallScene");
				LuaHelper.GetTimerManager().AddTimer("HallScene", ShowRole, 1.0f);
			}
		}

		public void RemoveShowRole()
		{
			// Cancelling the timer stops a pending ShowRole from spawning a unit after removal.
			LuaHelper.GetTimerManager().RemoveTimer("HallScene");
			if (role_show_unit_ != null)
			{
                GameObject.Destroy(role_show_unit_);
			}
			role_show_unit_ = null;
			role_show_unit_weapon_ = null;
		}

		/// <summary>
		/// Runs from the timer and uses the current role_temp, which an AddUIRole call made in the
		/// meantime could have replaced.
		/// </summary>
		public void ShowRole()
		{
			role_show_unit_ = LuaHelper.GetResManager().CreateUnit(role_temp.res, true);
			ChangeShowWeapon();
            role_show_unit_.transform.parent = LuaHelper.GetResManager().UnitRoot;
            role_show_unit_.transform.localPosition = new Vector3(50, 0, 0);
            role_show_unit_.transform.localEulerAngles = new Vector3(0, -45, 0);
            role_show_unit_.transform.localScale = Vector3.one;
			role_show_unit_weapon_ = role_show_unit_.GetComponent<unit>().get_bone("Bone001").gameObject;
			role_show_unit_weapon_.SetActive(false);
			role_show_unit_.GetComponent<unit>().action("start");
			role_show_unit_.GetComponent<unit>().play_sound(role_temp.yy[1], role_show_unit_);
		}

		public void WeaponShow()
		{
			if (role_unit_ != null && role_unit_.GetComponent<unit>().can_tiox(0.2f))
			{
				if (role_unit_weapon_ != null)
				{
					role_unit_weapon_.SetActive(true);
				}
			}

			if (role_show_unit_ != null && role_show_unit_.GetComponent<unit>().can_tiox(0.2f))
			{
				if (role_show_unit_weapon_ != null)
				{
					role_show_unit_weapon_.SetActive(true);
				}
			}

			// The index i into ui_role_weapons relies on AddUIRole adding to both lists together.
			for(int i = 0; i < ui_role_units.Count; i++)
			{
				if (ui_role_units[i] != null && ui_role_units[i].GetComponent<unit>().can_tiox(0.2f))
				{
					if (ui_role_weapons[i] != null)
					{
						ui_role_weapons[i].SetActive(true);
					}
				}
			}
		}

        /// <summary>
        /// When can_tiox(5) returns true on the main role, this hides its weapon and plays the
        /// "tiox" action; WeaponShow shows the weapon again later.
        /// </summary>
        private void Update()
        {
            if (role_unit_ != null && role_unit_.GetComponent<unit>().can_tiox(5))
            {
				if (role_unit_weapon_ != null)
				{
					role_unit_weapon_.SetActive(false);
                }
				
				role_unit_.GetComponent<unit>().action("tiox");
            }
        }

		/// <summary>
		/// Drops all references and makes new lists without destroying anything, so any objects
		/// still alive are no longer tracked.
		/// </summary>
		public void Init()
		{
			role_unit_ = null;
			role_unit_weapon_ = null;
			role_id_ = 0;
			role_angle_ = -45;
			
			role_show_unit_ = null;
			role_show_unit_weapon_ = null;
			
			ui_role_units = new List<GameObject>();
			ui_role_weapons = new List<GameObject>();
			
			show_fashion_ = new List<GameObject>();
		}
	}
}
