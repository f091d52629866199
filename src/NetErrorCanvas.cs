/*
 * Shows the Img_Bg child, hidden in Awake, for two seconds each time SetNetErrorTip is called. A
 * call while it is already showing stops the pending coroutine and starts a new one, so the two
 * seconds count from the latest call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetErrorCanvas : UnitySingleton<NetErrorCanvas>
{
    private GameObject netErrorObj;

    private Coroutine coroutine;

    private void Awake()
    {
        base.Awake();
        netErrorObj = transform.Find("Img_Bg").gameObject;
        netErrorObj.SetActive(false);
    }

    public void SetNetErrorTip()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(OpenCanvas());
    }

    private IEnumerator OpenCanvas()
    {
        netErrorObj.SetActive(true);
        yield return new WaitForSeconds(2f);
        netErrorObj.SetActive(false);
        coroutine = null;
    }

}
