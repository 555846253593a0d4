/// <summary>
/// The mobile store's payment system. The store service is not part of this build, so it
/// answers every order unpaid, as the base does.
/// </summary>
public class UnibillPayment : BasePaymentSystem
{
}
