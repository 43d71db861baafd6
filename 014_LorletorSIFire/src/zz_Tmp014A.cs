#if TMP014A
// TEMPORARY (helper 014A): lets the build reach every method body until 017 and the other helper's dialogs exist. Deleted before finishing.
namespace Lorletor.SI.Fire {
  using S = Lorletor.SI.Config.SISettings; using WF = System.Windows.Forms;
  public class DlgFanController : WF.Form { public delegate void SETTINGEVENT(S.FireLoopFCChannel c); public DlgFanController(S.FireSite a, S.FirePanel b, S.FireLoop c, S.FireDevice d, Lorletor.Devices.Common.Device e, Lorletor.Panels.Common.Panel f){} public S.FireDevice Settings; }
  public class DlgEditInputSet : WF.Form { public DlgEditInputSet(S.FireInputSet a, S.FireInputSets b, S.FireSite c){} public S.FireInputSet Settings; }
  public class UCFireDeviceProps : WF.UserControl { public UCFireDeviceProps(S.FireDevice a, S.FireLoop b, Lorletor.Devices.Fire.FireDevice c, Lorletor.Panels.FireAll.FirePanel d, Lorletor.SI.Common.UCLoop e, Lorletor.SI.Common.LoopDeviceCell f){} }
  public class DlgFireReport : WF.Form { public DlgFireReport(FireReport a, S.FireSite b, int? c, int? d, int? e){} }
  public class DlgAccessories : WF.Form { public DlgAccessories(Lorletor.Panels.Common.Panel a, S.FirePanel b){} public static void sGetProducts(Lorletor.Panels.Common.Panel a, System.Collections.Generic.List<Lorletor.SI.LoopCalculator.OrderProduct> b){} }
  public class UCLoopDetail : WF.UserControl { public UCLoopDetail(S.FirePanel a, S.FireLoop b, System.Collections.Generic.Dictionary<int, Lorletor.Devices.Common.Device> c){} }
  public partial class UCGridMap { void InitializeComponent(){} System.Windows.Controls.CheckBox chkEnabled; System.Windows.Controls.Image pbIcon; System.Windows.Controls.DataGrid dgMap; System.Windows.Controls.Label lblErrorMsg; System.Windows.Controls.Button btModifyOutputs; }
  public partial class UCPanelData { void InitializeComponent(){} System.Windows.Controls.Label lblNoTabs, lblWarning; System.Windows.Controls.TabControl tabMain; }
  public partial class UCPanelAddiInputsSounders { void InitializeComponent(){} }
}
#endif
