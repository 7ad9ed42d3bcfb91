// Vendor namespaces that the project's files import but take nothing from.
namespace AppLogicBase { }
namespace AppLogicEnums { }
namespace BLRef.MWTE.Services { }
namespace BLRef.MWTE.Utils { }
namespace BLRef.MWTE.MobileTerminalCustomization { }
namespace BXMWDalc { }
namespace Clients { }
namespace BxServiceCommon.Body.AdminService { }
