// Stand-in for EZData (NData's data library): the base of every bindable view model
namespace EZData
{
	public class Context
	{
	}
}
