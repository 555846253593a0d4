/// <summary>
/// Mobile network variant that identifies itself with the Google Plus network type.
/// </summary>
public class SocialNetworkAndroid : SocialNetworkMobile
{
	public override S.Header.NetworkType NetworkId {
		get	{ return S.Header.NetworkType.SOC_SERV_GOOGLEPLUS; }
	}
}
