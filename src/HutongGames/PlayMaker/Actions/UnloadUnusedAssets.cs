/*
 * Starts Unity's unloading of unreferenced assets and finishes immediately, without waiting for
 * the operation to complete.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Extras")]
    [Tooltip("Расчистка мусора")]
    public class UnloadUnusedAssets : FsmStateAction
    {
    

        public override void OnEnter()
        {
            UnityEngine.Resources.UnloadUnusedAssets();
            Finish();
        }

       
      
    }

}
