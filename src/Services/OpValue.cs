/*
 * Defines the two order operation codes: 1 for preparing an order and 2 for completing it.
 */
using DeviceDecode.Model;
using System.Web;
using DeviceDecode.Utils;
using Newtonsoft.Json;

namespace DeviceDecode.Services
{
    internal enum OpValue
    {
        /// <summary>
        /// 准备下单
        /// </summary>
        ePreppare = 1,

        /// <summary>
        /// 完成下单
        /// </summary>
        eUpdate = 2,
    }
}
