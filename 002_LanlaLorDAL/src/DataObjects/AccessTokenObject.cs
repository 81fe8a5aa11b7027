/*
 * Holds an access token with its type and user name, plus Issued and Expires times that are
 * nullable and may be absent.
 */
using System;

namespace LanlaLor.DAL.DataObjects
{
    public class AccessTokenObject
    {
        public string AccessToken { get; set; }

        public string TokenType { get; set; }

        public string UserName { get; set; }

        public DateTime? Issued { get; set; }

        public DateTime? Expires { get; set; }
    }
}
