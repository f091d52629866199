/*
 * Declares a component whose Start body is empty, so attaching it adds no behavior at runtime.
 */
using CSJ.Scripts.Unity;
using UnityEngine;

public class CSJMgr : MonoBehaviour
{
   
    public void Start()
    {
    }
}
