// Stand-in for asset namespaces that scripts import but take nothing from
namespace Declarations { internal class Empty { } }
namespace Extentions.Fastest { internal class Empty { } }
namespace SocialPlatforms { internal class Empty { } }
namespace AssemblyCSharp { internal class Empty { } }
