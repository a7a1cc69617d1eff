/*
 * Declares the IDispatch-only COM contract that DataProcessing implements, with fixed DispIds so
 * late-bound callers find its three methods.
 */
using System.Web;
using System.Runtime.InteropServices;

namespace anticcfirewall
{
    #region COM接口实现规范

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DataProcessing
    {
        //接口初始化
        [DispId(1)]
        bool Initialize(string AppPath);                   //默认应用程序所在路径

        //分析AspRequest并以通知IIS的方式返回是否满足输出WebResponse的条件
        [DispId(2)]
        string Monitor(string SiteNumber, string PhysicalPath, string HttpUrl, string REMOTE_ADDR, string SERVER_NAME, out bool HeadOff);

        //释放资源
        [DispId(3)]
        void Dispose();        //接口清理
    }

    #endregion COM接口实现规范
}
