/*
 * Forwards on/off changes of the local-sync setting switches to one shared helper,
 * EntryPoint.UpdateChangeList, and binds the page to the shared device-setting view model. On
 * Loaded the page sets its DataContext to EntryPoint.vmDeviceSetting, so XAML bindings read and
 * write that shared object. Each of the 63 switches has a Checked and an Unchecked handler, and
 * both make the same call: the switch field, a string key equal to the field name after the
 * switch_key_synclocal_ prefix, and vmDeviceSetting.ChangeListSyncLocal. No handler keeps any
 * state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using CommonUtility;


namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_SyncLocal.xaml 的交互逻辑
    /// </summary>
    public partial class Page_SyncLocal : UserControl
    {
        /// <summary>
        /// Builds the page. No view-model work happens here, because the DataContext is assigned
        /// later, in the Loaded handler.
        /// </summary>
        public Page_SyncLocal()
        {
            // Creates the elements declared in XAML and fills the named switch fields. Every
            // handler below dereferences one of those fields, so none of them can do useful work
            // before this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the shared view model as the binding source each time the control raises Loaded.
        /// WPF can raise Loaded more than once when the control is attached to a visual tree again,
        /// and each time the same object is assigned, so the bindings keep pointing at one source.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //数据绑定的数据源
            this.DataContext = EntryPoint.vmDeviceSetting;
        }

        private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        #region "控制设置保存后开关状态"

        /// <summary>
        /// 局域网
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LANEnable_Checked(object sender, RoutedEventArgs e)
        {
            // Turning the LANEnable switch on arrives here. The call passes the named field rather
            // than sender, so even if another control were wired to this handler in XAML, the
            // switch_key_synclocal_LANEnable object is what UpdateChangeList receives.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LANEnable, "LANEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 本机IP地址：本机IP地址：本机默认IP为192.168.8.178
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LocalIP_Checked(object sender, RoutedEventArgs e)
        {
            // The key "LocalIP" is the field name with the switch_key_synclocal_ prefix removed.
            // Every handler on this page follows that pairing, so renaming a switch means updating
            // the field reference and the string literal together.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LocalIP, "LocalIP", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 服务器IP地址：TCP服务器IP地址：默认TCP服务器:192.168.8.103
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_TCPServerIp_Checked(object sender, RoutedEventArgs e)
        {
            // The list is read through EntryPoint.vmDeviceSetting at the moment of the event, not
            // through DataContext. This handler therefore does not depend on Loaded having run,
            // only on vmDeviceSetting being set.
            EntryPoint.UpdateChangeList(switch_key_synclocal_TCPServerIp, "TCPServerIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 服务器端口：TCP服务器端口：默认TCP服务器端口为6500;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_TCPServerPort_Checked(object sender, RoutedEventArgs e)
        {
            // Neither sender nor e is used, and e.Handled is left as it is, so this handler does
            // not stop the routing of the event after the call returns.
            EntryPoint.UpdateChangeList(switch_key_synclocal_TCPServerPort, "TCPServerPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// UDP服务器IP地址：255.255.255.255表示除自己外所有机器都接收此UDP数据包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UDPServerIp_Checked(object sender, RoutedEventArgs e)
        {
            // Example: switching UDPServerIp on calls
            // UpdateChangeList(switch_key_synclocal_UDPServerIp, "UDPServerIp",
            // ChangeListSyncLocal). Switching it off runs the same call from its Unchecked twin
            // further down.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UDPServerIp, "UDPServerIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// UDP服务器端口：默认UDP端口号6501
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UDPServerPort_Checked(object sender, RoutedEventArgs e)
        {
            // The TCP and UDP port switches use different keys, "TCPServerPort" and
            // "UDPServerPort", so they stay apart even though both go to the one
            // ChangeListSyncLocal.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UDPServerPort, "UDPServerPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 网关：请输入0~255
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Gateway_Checked(object sender, RoutedEventArgs e)
        {
            // The wired gateway passes the key "Gateway". The WiFi gateway passes its own key,
            // "staticGatemay", so the two are different strings.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Gateway, "Gateway", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 子网掩码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_netmask_Checked(object sender, RoutedEventArgs e)
        {
            // The key "netmask" starts with a lower-case letter, exactly like the field suffix.
            // The WiFi counterpart passes the separate key "wirelessNetmask".
            EntryPoint.UpdateChangeList(switch_key_synclocal_netmask, "netmask", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 物理地址MAC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_MACaddress_Checked(object sender, RoutedEventArgs e)
        {
            // There is no try/catch around the call, so any exception thrown inside
            // UpdateChangeList leaves this Checked handler unhandled at this level.
            EntryPoint.UpdateChangeList(switch_key_synclocal_MACaddress, "MACaddress", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// DNS服务器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DNSsever_Checked(object sender, RoutedEventArgs e)
        {
            // The key keeps the spelling "DNSsever" used in the field name. The literal and the
            // field suffix must be changed together to keep the pairing used across this page.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DNSsever, "DNSsever", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线WiFi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_WiFiEnable_Checked(object sender, RoutedEventArgs e)
        {
            // Forwards the WiFiEnable switch. The WiFi address switches that follow use their own
            // keys: "wirelessNetmask", "staticGatemay" and "staticIp".
            EntryPoint.UpdateChangeList(switch_key_synclocal_WiFiEnable, "WiFiEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 子网掩码（WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_wirelessNetmask_Checked(object sender, RoutedEventArgs e)
        {
            // Passes the key "wirelessNetmask", which is a different string from the wired
            // "netmask". A change to one of these switches is therefore never passed under the
            // other's key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_wirelessNetmask, "wirelessNetmask", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 网关(WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_staticGatemay_Checked(object sender, RoutedEventArgs e)
        {
            // The key "staticGatemay" is copied as written from the field name, spelling included.
            // The wired-network gateway uses "Gateway".
            EntryPoint.UpdateChangeList(switch_key_synclocal_staticGatemay, "staticGatemay", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// IP地址(WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_staticIp_Checked(object sender, RoutedEventArgs e)
        {
            // The key "staticIp" is distinct from the wired "LocalIP". The two differ both in
            // wording and in the casing of the trailing letters.
            EntryPoint.UpdateChangeList(switch_key_synclocal_staticIp, "staticIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 端口号：默认6300端口;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_NETPPort_Checked(object sender, RoutedEventArgs e)
        {
            // The key "NETPPort" keeps the field's capitalisation. It is a separate string from
            // the TCP and UDP port keys above.
            EntryPoint.UpdateChangeList(switch_key_synclocal_NETPPort, "NETPPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司名称：公司名称：最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyName_Checked(object sender, RoutedEventArgs e)
        {
            // First of five label-text switches that share the PrintCompany prefix. Each passes
            // its own suffix, so Name, Website, Addr, Tel and Label are separate keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyName, "PrintCompanyName", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司网址：公司网址:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyWebsite_Checked(object sender, RoutedEventArgs e)
        {
            // Each handler here forwards in a single line. Adding a switch means adding both a
            // Checked and an Unchecked method with the same three arguments and wiring both of
            // them in XAML.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyWebsite, "PrintCompanyWebsite", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司地址：公司地址:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyAddr_Checked(object sender, RoutedEventArgs e)
        {
            // "PrintCompanyAddr" and the later "Addr_485" are different literals, so the similar
            // words in their names do not make them the same key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyAddr, "PrintCompanyAddr", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司电话：公司电话:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyTel_Checked(object sender, RoutedEventArgs e)
        {
            // The same ChangeListSyncLocal is passed for all 63 switches. This page sends network,
            // label, serial, IO, print and display toggles to one list.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyTel, "PrintCompanyTel", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签备用：备用:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyLabel_Checked(object sender, RoutedEventArgs e)
        {
            // "PrintCompanyLabel" is the last key of the label-text group. The handlers that
            // follow cover the _232 serial settings.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyLabel, "PrintCompanyLabel", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 波特率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_BaudRate_232_Checked(object sender, RoutedEventArgs e)
        {
            // The _232 suffix in the key keeps these serial settings apart from the _485 ones with
            // the same names. Without the suffix, both baud-rate switches would pass the same key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_BaudRate_232, "BaudRate_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 数据位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DataBits_232_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "DataBits_232". Its _485 counterpart, "DataBits_485", is passed by a
            // different switch field.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DataBits_232, "DataBits_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 校验位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ParityMode_232_Checked(object sender, RoutedEventArgs e)
        {
            // Example: switching ParityMode_232 on and then off produces two calls with identical
            // arguments, one from this handler and one from its Unchecked twin.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ParityMode_232, "ParityMode_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 停止位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_StopBits_232_Checked(object sender, RoutedEventArgs e)
        {
            // Because the switch object itself is passed, UpdateChangeList receives the control.
            // This handler adds nothing to say whether the change was to on or to off.
            EntryPoint.UpdateChangeList(switch_key_synclocal_StopBits_232, "StopBits_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 发送模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Tmode_232_Checked(object sender, RoutedEventArgs e)
        {
            // Ends the _232 group of five keys: BaudRate, DataBits, ParityMode, StopBits and
            // Tmode.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Tmode_232, "Tmode_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 波特率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_BaudRate_485_Checked(object sender, RoutedEventArgs e)
        {
            // Starts the _485 group, which matches the _232 group key for key, with only the
            // suffix changed.
            EntryPoint.UpdateChangeList(switch_key_synclocal_BaudRate_485, "BaudRate_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 数据位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DataBits_485_Checked(object sender, RoutedEventArgs e)
        {
            // The field switch_key_synclocal_DataBits_485 is generated from the x:Name in XAML, so
            // renaming it in XAML stops this line from compiling. A wrong string literal, however,
            // would still compile.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DataBits_485, "DataBits_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 校验位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ParityMode_485_Checked(object sender, RoutedEventArgs e)
        {
            // The key "ParityMode_485" is passed with no conversion or validation, so
            // UpdateChangeList receives its exact text.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ParityMode_485, "ParityMode_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 停止位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_StopBits_485_Checked(object sender, RoutedEventArgs e)
        {
            // This handler returns void and does not look at anything UpdateChangeList does, so
            // any effect can only be seen through the list or the view model.
            EntryPoint.UpdateChangeList(switch_key_synclocal_StopBits_485, "StopBits_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 发送模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Tmode_485_Checked(object sender, RoutedEventArgs e)
        {
            // Last of the five matching _485 keys. The Addr_485 switch below has no _232
            // counterpart on this page.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Tmode_485, "Tmode_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 485通信地址：请输入0~255
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Addr_485_Checked(object sender, RoutedEventArgs e)
        {
            // "Addr_485" is the only serial key on this page without a _232 counterpart.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Addr_485, "Addr_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线蓝牙开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal1_Checked(object sender, RoutedEventArgs e)
        {
            // First of twelve numbered ExtLocal switches. The digit in the key is the only thing
            // that tells them apart, so ExtLocal1 through ExtLocal12 must each keep its own
            // number.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal1, "ExtLocal1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线WiFi开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal2_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "ExtLocal2". The body is the same as its neighbours' except for the field
            // and the digit in the literal.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal2, "ExtLocal2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 传感器清零间隔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal3_Checked(object sender, RoutedEventArgs e)
        {
            // Example: for the third numbered switch, the arguments are
            // switch_key_synclocal_ExtLocal3, "ExtLocal3" and the shared list. The key is the
            // field name after the prefix.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal3, "ExtLocal3", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 设置稳定区范围
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal4_Checked(object sender, RoutedEventArgs e)
        {
            // The literal is typed in, not derived from the field at run time. Copying a
            // neighbouring handler without editing the digit would send this switch's change under
            // another switch's key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal4, "ExtLocal4", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// Sleep休眠时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal5_Checked(object sender, RoutedEventArgs e)
        {
            // EntryPoint.vmDeviceSetting must already be assigned whenever this switch can be
            // toggled, because its ChangeListSyncLocal is read directly here.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal5, "ExtLocal5", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 待机屏保时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal6_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "ExtLocal6". "ExtLocal1" is a prefix of "ExtLocal10" through
            // "ExtLocal12", so these keys are distinct only when compared as whole strings.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal6, "ExtLocal6", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 震动等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal7_Checked(object sender, RoutedEventArgs e)
        {
            // The key "ExtLocal7" is passed together with the control it belongs to, so the key
            // and the switch always refer to the same setting.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal7, "ExtLocal7", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 自动称重推单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal8_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "ExtLocal8". Its Unchecked twin below passes the same three arguments.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal8, "ExtLocal8", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 系统菜单密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal9_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "ExtLocal9". Since RoutedEventArgs is not used, nothing about how the
            // switch was changed is passed on, only which switch it was.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal9, "ExtLocal9", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 系统设置密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal10_Checked(object sender, RoutedEventArgs e)
        {
            // First two-digit key. The field switch_key_synclocal_ExtLocal10 and the literal
            // "ExtLocal10" must be changed together.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal10, "ExtLocal10", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 菜单密码开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal11_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "ExtLocal11". Like every handler in this region, it finishes after the
            // one call.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal11, "ExtLocal11", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 计数模式密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal12_Checked(object sender, RoutedEventArgs e)
        {
            // "ExtLocal12" is the last numbered key. The IO switches follow.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal12, "ExtLocal12", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// IO控制打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOEnable_Checked(object sender, RoutedEventArgs e)
        {
            // The key "IOEnable" belongs to the overall IO switch. The numbered input and output
            // switches below have their own keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOEnable, "IOEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOinput1_Checked(object sender, RoutedEventArgs e)
        {
            // The inputs use "IOinput1" and "IOinput2", and the outputs use "IOoutput1" to
            // "IOoutput4". The numbering restarts at 1 in each group, and the words input and
            // output keep the groups apart.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOinput1, "IOinput1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 置数请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOinput2_Checked(object sender, RoutedEventArgs e)
        {
            // The body has no branching, so calls reach the shared list in the order the switches
            // are toggled.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOinput2, "IOinput2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 打印脉冲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput1_Checked(object sender, RoutedEventArgs e)
        {
            // The key "IOoutput1" differs from "IOinput1" only in its middle word.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput1, "IOoutput1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量稳定信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput2_Checked(object sender, RoutedEventArgs e)
        {
            // Every handler has the same three-argument shape, so a change to the shared helper in
            // EntryPoint affects all 126 handlers at once.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput2, "IOoutput2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量ERROR信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput3_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "IOoutput3". The existing summary names the signal, but the code only
            // passes on the switch and its key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput3, "IOoutput3", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量零区信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput4_Checked(object sender, RoutedEventArgs e)
        {
            // Last IO output key. The print-setting switches follow.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput4, "IOoutput4", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 打印模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintMode_Checked(object sender, RoutedEventArgs e)
        {
            // The key "PrintMode" has no prefix, unlike the b_ keys below, because each literal
            // copies its field suffix exactly as written.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintMode, "PrintMode", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签行距调节
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLq_Checked(object sender, RoutedEventArgs e)
        {
            // The key "PrintLq" is copied letter for letter from the field suffix.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLq, "PrintLq", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 零位不打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintRetZero_Checked(object sender, RoutedEventArgs e)
        {
            // The b_ prefix is part of this key because it is part of the field suffix.
            // "b_PrintRetZero" and a name without the prefix would be different strings.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintRetZero, "b_PrintRetZero", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 不稳定不打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintStable_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "b_PrintStable", the second of the four b_ keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintStable, "b_PrintStable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 记录保存方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_Save_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "b_Save". It is passed the same way as the other b_ keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_Save, "b_Save", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 自动打印选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintAuto_Checked(object sender, RoutedEventArgs e)
        {
            // Last b_ key. The remaining Print switches go back to keys without a prefix.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintAuto, "b_PrintAuto", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签尺寸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLableSize_Checked(object sender, RoutedEventArgs e)
        {
            // The key keeps the field's spelling "PrintLableSize". Editing only one of the two
            // would break the rule that the key equals the field suffix.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLableSize, "PrintLableSize", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 条码类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCodeType_Checked(object sender, RoutedEventArgs e)
        {
            // The key "PrintCodeType" is passed without any change to its text.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCodeType, "PrintCodeType", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 整数位补0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLeadZero_Checked(object sender, RoutedEventArgs e)
        {
            // "PrintLeadZero" is the last of the print-formatting keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLeadZero, "PrintLeadZero", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 大屏显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LargeScreenEnable_Checked(object sender, RoutedEventArgs e)
        {
            // "LargeScreenEnable" is the first of the display and USB switches at the end of the
            // page.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LargeScreenEnable, "LargeScreenEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// USB—HOST传输功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UsbHostEnable_Checked(object sender, RoutedEventArgs e)
        {
            // The USB switches pass "UsbHostEnable" and "UsbDeviceEnable", which are two separate
            // keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UsbHostEnable, "UsbHostEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// USB—Device传输功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UsbDeviceEnable_Checked(object sender, RoutedEventArgs e)
        {
            // The key is "UsbDeviceEnable", the device-side counterpart of the host switch above.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UsbDeviceEnable, "UsbDeviceEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 亮度等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Brightness_Checked(object sender, RoutedEventArgs e)
        {
            // Brightness is the last switch in the Checked region. The Unchecked region below
            // repeats the same 63 calls in the same order.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Brightness, "Brightness", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        #endregion "控制设置保存后开关状态"





        #region "取消控制设置保存后开关状态"

        /// <summary>
        /// 局域网
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LANEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Switching LANEnable off arrives here and makes exactly the call its Checked twin
            // makes. UpdateChangeList gets no flag for the direction, so any behaviour that
            // depends on direction can only come from the switch object passed in.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LANEnable, "LANEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 本机IP地址：本机IP地址：本机默认IP为192.168.8.178
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LocalIP_Unchecked(object sender, RoutedEventArgs e)
        {
            // Because Checked and Unchecked are separate methods, both must be edited when the
            // LocalIP key or field is renamed.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LocalIP, "LocalIP", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 服务器IP地址：TCP服务器IP地址：默认TCP服务器:192.168.8.103
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_TCPServerIp_Unchecked(object sender, RoutedEventArgs e)
        {
            // Example: a TCPServerIp switch that is on and is then turned off raises only
            // Unchecked, so that change reaches the shared list through this method alone.
            EntryPoint.UpdateChangeList(switch_key_synclocal_TCPServerIp, "TCPServerIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 服务器端口：TCP服务器端口：默认TCP服务器端口为6500;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_TCPServerPort_Unchecked(object sender, RoutedEventArgs e)
        {
            // The key "TCPServerPort" is the same as the Checked twin's literal. If the two
            // differed, on and off changes would be passed under different keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_TCPServerPort, "TCPServerPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// UDP服务器IP地址：255.255.255.255表示除自己外所有机器都接收此UDP数据包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UDPServerIp_Unchecked(object sender, RoutedEventArgs e)
        {
            // Matches the Checked twin for UDPServerIp. Here too e is not used, and the routing of
            // the event is not stopped.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UDPServerIp, "UDPServerIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// UDP服务器端口：默认UDP端口号6501
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UDPServerPort_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for UDPServerPort. It reads ChangeListSyncLocal through EntryPoint at the
            // moment of the event.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UDPServerPort, "UDPServerPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 网关：请输入0~255
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Gateway_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the Gateway switch passes the same field, key and list as checking it.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Gateway, "Gateway", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 子网掩码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_netmask_Unchecked(object sender, RoutedEventArgs e)
        {
            // Repeats the lower-case key "netmask" exactly as the Checked twin writes it.
            EntryPoint.UpdateChangeList(switch_key_synclocal_netmask, "netmask", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 物理地址MAC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_MACaddress_Unchecked(object sender, RoutedEventArgs e)
        {
            // Nothing here records the earlier state. Toggling on and then off makes two calls,
            // and whatever the net effect is, it is decided inside UpdateChangeList.
            EntryPoint.UpdateChangeList(switch_key_synclocal_MACaddress, "MACaddress", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// DNS服务器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DNSsever_Unchecked(object sender, RoutedEventArgs e)
        {
            // Repeats the spelling "DNSsever" from the Checked twin. Both literals and the field
            // must be changed together.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DNSsever, "DNSsever", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线WiFi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_WiFiEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking WiFiEnable is passed on the same way. The WiFi address switches are
            // forwarded separately by their own handlers.
            EntryPoint.UpdateChangeList(switch_key_synclocal_WiFiEnable, "WiFiEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 子网掩码（WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_wirelessNetmask_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for wirelessNetmask, which is kept apart from the wired "netmask" key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_wirelessNetmask, "wirelessNetmask", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 网关(WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_staticGatemay_Unchecked(object sender, RoutedEventArgs e)
        {
            // The spelling "staticGatemay" matches the field and the Checked twin.
            EntryPoint.UpdateChangeList(switch_key_synclocal_staticGatemay, "staticGatemay", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// IP地址(WiFi)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_staticIp_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for staticIp. This key appears only in this pair of handlers on the page.
            EntryPoint.UpdateChangeList(switch_key_synclocal_staticIp, "staticIp", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 端口号：默认6300端口;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_NETPPort_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for NETPPort, with the same capitalisation as the field.
            EntryPoint.UpdateChangeList(switch_key_synclocal_NETPPort, "NETPPort", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司名称：公司名称：最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyName_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecked twin for the first label-text key, "PrintCompanyName".
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyName, "PrintCompanyName", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司网址：公司网址:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyWebsite_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintCompanyWebsite. It names its field directly instead of casting
            // sender.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyWebsite, "PrintCompanyWebsite", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司地址：公司地址:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyAddr_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintCompanyAddr, with the same literal as its Checked twin.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyAddr, "PrintCompanyAddr", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签公司电话：公司电话:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyTel_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintCompanyTel. The field it reads is assigned during
            // InitializeComponent.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyTel, "PrintCompanyTel", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签备用：备用:最多支持30个字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCompanyLabel_Unchecked(object sender, RoutedEventArgs e)
        {
            // Ends the label-text group in the Unchecked region.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCompanyLabel, "PrintCompanyLabel", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 波特率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_BaudRate_232_Unchecked(object sender, RoutedEventArgs e)
        {
            // The _232 suffix is repeated on the off path, so both directions of this switch pass
            // one key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_BaudRate_232, "BaudRate_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 数据位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DataBits_232_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for DataBits_232. Its key stays apart from the _485 twin's key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DataBits_232, "DataBits_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 校验位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ParityMode_232_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ParityMode_232. The on-then-off example at its Checked twin ends with
            // this call.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ParityMode_232, "ParityMode_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 停止位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_StopBits_232_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for StopBits_232, with arguments matching its Checked twin.
            EntryPoint.UpdateChangeList(switch_key_synclocal_StopBits_232, "StopBits_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 发送模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Tmode_232_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for Tmode_232, the last key of the _232 group.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Tmode_232, "Tmode_232", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 波特率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_BaudRate_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Starts the _485 group in the Unchecked region.
            EntryPoint.UpdateChangeList(switch_key_synclocal_BaudRate_485, "BaudRate_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 数据位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_DataBits_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for DataBits_485, passing the _485 field, not the _232 one.
            EntryPoint.UpdateChangeList(switch_key_synclocal_DataBits_485, "DataBits_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 校验位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ParityMode_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ParityMode_485.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ParityMode_485, "ParityMode_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 停止位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_StopBits_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for StopBits_485. Like its twin, it ignores the handler arguments.
            EntryPoint.UpdateChangeList(switch_key_synclocal_StopBits_485, "StopBits_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 发送模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Tmode_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for Tmode_485, the last of the matching _485 keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Tmode_485, "Tmode_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 485通信地址：请输入0~255
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Addr_485_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for Addr_485, the serial key without a _232 counterpart.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Addr_485, "Addr_485", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线蓝牙开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal1. The single digit must stay distinct from the two-digit keys
            // that begin with it.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal1, "ExtLocal1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 无线WiFi开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal2_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal2.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal2, "ExtLocal2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 传感器清零间隔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal3_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal3, using the arguments from the Checked example.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal3, "ExtLocal3", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 设置稳定区范围
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal4_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal4. The digit in the literal must match the field's digit.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal4, "ExtLocal4", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// Sleep休眠时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal5_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal5. It also needs EntryPoint.vmDeviceSetting to be set.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal5, "ExtLocal5", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 待机屏保时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal6_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal6.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal6, "ExtLocal6", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 震动等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal7_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal7, the same call as its Checked twin.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal7, "ExtLocal7", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 自动称重推单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal8_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal8.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal8, "ExtLocal8", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 系统菜单密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal9_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal9. As on the on path, only which switch changed is passed on.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal9, "ExtLocal9", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 系统设置密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal10_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal10, the first two-digit key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal10, "ExtLocal10", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 菜单密码开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal11_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal11.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal11, "ExtLocal11", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 计数模式密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_ExtLocal12_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for ExtLocal12, the last numbered key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_ExtLocal12, "ExtLocal12", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// IO控制打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOEnable, separate from the numbered IO keys.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOEnable, "IOEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOinput1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOinput1.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOinput1, "IOinput1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 置数请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOinput2_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOinput2.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOinput2, "IOinput2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 打印脉冲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOoutput1, whose key differs from IOinput1 only in its middle word.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput1, "IOoutput1", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量稳定信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput2_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOoutput2.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput2, "IOoutput2", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量ERROR信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput3_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOoutput3.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput3, "IOoutput3", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 重量零区信号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_IOoutput4_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for IOoutput4, the last IO output key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_IOoutput4, "IOoutput4", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 打印模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintMode_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintMode, a key without a prefix.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintMode, "PrintMode", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签行距调节
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLq_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintLq.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLq, "PrintLq", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 零位不打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintRetZero_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for b_PrintRetZero. The b_ prefix stays part of the key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintRetZero, "b_PrintRetZero", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 不稳定不打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintStable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for b_PrintStable.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintStable, "b_PrintStable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 记录保存方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_Save_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for b_Save.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_Save, "b_Save", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 自动打印选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_b_PrintAuto_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for b_PrintAuto, the last b_ key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_b_PrintAuto, "b_PrintAuto", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 标签尺寸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLableSize_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintLableSize, keeping the field's spelling.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLableSize, "PrintLableSize", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 条码类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintCodeType_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintCodeType.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintCodeType, "PrintCodeType", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 整数位补0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_PrintLeadZero_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for PrintLeadZero.
            EntryPoint.UpdateChangeList(switch_key_synclocal_PrintLeadZero, "PrintLeadZero", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 大屏显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_LargeScreenEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for LargeScreenEnable.
            EntryPoint.UpdateChangeList(switch_key_synclocal_LargeScreenEnable, "LargeScreenEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// USB—HOST传输功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UsbHostEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for UsbHostEnable, separate from the device-side key.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UsbHostEnable, "UsbHostEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// USB—Device传输功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_UsbDeviceEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            // Off path for UsbDeviceEnable.
            EntryPoint.UpdateChangeList(switch_key_synclocal_UsbDeviceEnable, "UsbDeviceEnable", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        /// <summary>
        /// 亮度等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Switch_key_synclocal_Brightness_Unchecked(object sender, RoutedEventArgs e)
        {
            // Last off path on the page, for Brightness, matching the last Checked handler.
            EntryPoint.UpdateChangeList(switch_key_synclocal_Brightness, "Brightness", EntryPoint.vmDeviceSetting.ChangeListSyncLocal);
        }

        #endregion "取消控制设置保存后开关状态"

    }
}
