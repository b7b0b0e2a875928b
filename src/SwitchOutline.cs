/*
 * Sets a renderer's second material slot to the outline or the invisible material, so the renderer
 * needs at least two materials.
 */
using UnityEngine;

public class SwitchOutline : MonoBehaviour
{
    [SerializeField]
    private Material materialOutline;
    [SerializeField]
    private Material materialInvisible;
   public void makeOutline(bool flag){
       // Renderer.materials returns a copy of the array, so the change takes effect only when the
       // array is assigned back below.
       Material[] myMat = GetComponent<Renderer>().materials;
       if(flag){
           myMat[1]= materialOutline;
       }else{
           myMat[1]=materialInvisible;
       }  
      GetComponent<Renderer>().materials = myMat;
   }
}
