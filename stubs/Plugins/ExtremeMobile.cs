// Stand-in for the Extreme.Mobile SDK: PromoWrapper imports these namespaces and uses nothing in them.
namespace Extreme.Mobile.Gui { }
namespace Extreme.Mobile.Advertising { }
namespace Extreme.Mobile.Advertising.External { }
