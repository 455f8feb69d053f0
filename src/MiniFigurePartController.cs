/*
 * A component whose Init takes no arguments and has an empty body.
 */
using UnityEngine;

public class MiniFigurePartController : MonoBehaviour
{

   public void Init()
   {

   }
}
