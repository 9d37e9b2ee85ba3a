/*
 * Moves a label up by x_offset over total_time in real time, then snaps it back to a fixed
 * position and adds one to its numeric text; Pos_t and DigitQueue only hold data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SHOOTER
{
	public class Digit_event{
        public float x_offset;
        public float cur_time;
        public float total_time;
        public bool CompleteState;
        
		public Digit_event(float x_offset_ = 10f,float cur_time_ = 0f,float total_time_ = 0.1f,bool CompleteState_ = false)
		{
			x_offset = x_offset_;
			cur_time = cur_time_;
			total_time = total_time_;
            CompleteState = CompleteState_;
        }

        /// <summary>
        /// Updates the event passed as self, not necessarily this instance. Position is computed
        /// before cur_time advances, so the first call leaves the label at offset 0. Example:
        /// x_offset 10, total_time 0.1 and cur_time 0.05 place it 5 units above (-126, -258).
        /// </summary>
        public void execute(UILabel cur_ap_label_,Digit_event self)
        {
			float deltaTime = Time.deltaTime / Time.timeScale;
			float cur_pos = (self.cur_time / self.total_time) * self.x_offset;
            cur_ap_label_.transform.localPosition = new Vector3(-126f, -258f, 0f) + new Vector3(0f, cur_pos, 0f);
            self.cur_time += deltaTime;
            if (self.cur_time >= self.total_time)
            {
                self.CompleteState = true;
                cur_ap_label_.transform.localPosition = new Vector3(-126f, -258f, 0f);
				int num = 0;
                // Text that is not numeric counts as 0, so the label becomes 1.
                if (TimeUtil.IsNumeric(cur_ap_label_.text))
                {
                    num = int.Parse(cur_ap_label_.text);
                }
                cur_ap_label_.text =  (num + 1).ToString();
            }
        }

		public bool IsComplete(Digit_event self)
        {
            return self.CompleteState;
        }
    }

    public class Pos_t
    {
        public int length;
    }

		public class DigitQueue
		{
		public Queue<Digit_event> queues = new Queue<Digit_event>() ;
		public int length;
		public int star_pos;

		public DigitQueue()
		{
		    }
		}
}
