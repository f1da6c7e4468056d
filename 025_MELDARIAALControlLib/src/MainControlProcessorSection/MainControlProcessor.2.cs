using System;
using System.Net;
using System.Collections.Generic;

using MELDARIA.CommonLib;
using MELDARIA.CommonLib.Util;
using MELDARIA.CommonLib.Container;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Common.SenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn;
using MELDARIA.ALControlLib.Common.SenConn.ExeSenConn.CmnSenConn;
using MELDARIA.ALControlLib.ConstantInf.ParamInf;
using MELDARIA.ALControlLib.DataAccess;
using MELDARIA.ALControlLib.DataAccess.Entity;
using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.Parameter;
using MELDARIA.ALControlLib.ProjectInformation;
using MELDARIA.ALControlLib.ProjectInformation.Record;
using MELDARIA.ALControlLib.DataAccess.Entity.ProcInterface;
using MELDARIA.ALControlLib.ProjectInformation.Interface;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    #region デリゲート定義（トランザクション用）

    /// <summary>
    /// Every transaction handler takes the request id first and returns an int, so one dispatcher
    /// can queue them and match results by requestId.
    /// </summary>
    public delegate int UdpControlSpeakerTransactionHandler(uint requestId, IPAddress localIp, ushort device_id, ALControlLibIF.UdpControlId command_id);
    public delegate int CheckSyncTransactionHandler(uint requestId, ushort device_id);
    /// <summary>
    /// fileType picks which firmware file is sent to the device given by device_id.
    /// </summary>
    public delegate int UploadFwTransactionHandler(uint requestId, ushort device_id, FtpCommConstant.TransFileTypeENUM fileType);
    public delegate int UpdataUnitIdTransactionHandler(uint requestId, ushort device_id, ushort unit_id);
    /// <summary>
    /// localIp names the client interface used to reach the device whose address is changed.
    /// </summary>
    public delegate int ChangeIPTransactionHandler(uint requestId, IPAddress localIp, ushort device_id);
    public delegate int ExportOperationTransactionHandler(uint requestId);
    public delegate int ImportProjectTransactionHandler(uint requestId, string project_filepath);
    public delegate int ExportProjectTransactionHandler(uint requestId, string project_filepath);
    public delegate int OfflineTransactionHandler(uint requestId);
    /// <summary>
    /// unitIp is the unit's current address; localIp is the client interface that talks to it.
    /// </summary>
    public delegate int OnlineTransactionHandler(uint requestId, IPAddress localIp, ushort device_id, IPAddress unitIp);
    /// <summary>
    /// The list holds the device ids to scan; an empty list gives the handler nothing to do.
    /// </summary>
    public delegate int ChangeIpScanTransactionHandler(uint requestId, IPAddress localIp, List<UInt16> devices);
    /// <summary>
    /// UDP search is a broadcast from localIp; the TCP search below instead needs a single known
    /// targetIp.
    /// </summary>
    public delegate int SearchUnitUdpTransactionHandler(uint requestId, IPAddress localIp);
    public delegate int SearchUnitTcpTransactionHandler(uint requestId, IPAddress localIp, IPAddress targetIp);

    #endregion

}
