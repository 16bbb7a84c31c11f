using System;
using System.Windows;

namespace Obrivel.FolleDashboard.Helpers
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// Fetches a string resource with a specified key.
        /// 如果该key不存在，则返回“lang not found:”及紧跟其后的需要获取的key值
        /// </summary>
        /// <param name="key">The resource key to look for resources for.</param>
        /// <returns>A string resource as defined by the key used or a default message.</returns>
        public static string GetString(string key)
        {
            try
            {
                // A resource that is not a string makes the cast throw, and that also ends in the
                // not-found text.
                var value = (string) Application.Current.Resources[key];
                if (value == null)
                    return "lang not found:" + key;
                return value;
            }
            catch (Exception)
            {
                return "lang not found:" + key;
            }
        }
    }
}
