// Stand-in for Facebook sharing: no Facebook here. The share is printed and its result arrives on
// the next frame, as the SDK's would.
using System.Collections;
using UnityEngine;

public class FacebookHandler : MonoBehaviour
{
    public static FacebookHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Share()
    {
        Debug.Log("Facebook: share " + Application.productName);
        StartCoroutine(ShareResult());
    }

    private IEnumerator ShareResult()
    {
        yield return null;
        AdsManager.Instance.ShareCallback();
    }
}
