// Stand-in for the ad service: counts the ad requests and shows no ad.
public class AdsManager : SingeltonBase<AdsManager>
{
    public int requests;

    public void RequestForAd()
    {
        requests++;
    }
}
