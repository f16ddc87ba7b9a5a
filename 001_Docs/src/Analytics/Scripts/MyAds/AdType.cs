// Kinds of advert AdsPlugin shows: the Offers bubble (BANNER) or a FuseBoxx interstitial.
public enum AdType
{
	BANNER,
	INTERSTITIAL
}
