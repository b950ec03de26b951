/*
 * Dialog that opens the store review page and then closes itself.
 */
using UnityEngine;

public class RateViewController: UIViewController
{
    public void OnRateBtn()
    {
        EtceteraAndroid.openReviewPageInPlayStore(false);
        Back();
    }
}
