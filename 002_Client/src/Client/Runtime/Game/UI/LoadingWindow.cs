/*
 * Loading screen window. Enable shows the application version in the "ver" child, and
 * UpdateSliderValue pushes progress to the "Slider" child. The slider is looked up lazily, and
 * updates are skipped while it is missing.
 */
using ElsaFen.Game;
using ElsaFen.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Game
{
   [UIOptions("Resources/Loading.prefab", UIOptions.UIDepth.Middle)]
   public sealed class LoadingWindow : UIWindow
   {
      private Slider slider;
      public override void Enable()
      {
         base.Enable();

         this.GetChild("ver").SetText("ver " + Application.version);
      }

      public void UpdateSliderValue(float value)
      {
         if (slider == null)
         {
            slider = GetChild("Slider")?.GetComponent<Slider>();
         }

         if (slider == null)
         {
            return;
         }

         slider.value = value;
      }
   }
}
