/*
 * Carries one token through TokenResolver's before and after callbacks; a handler sets Cancel
 * during BeforeResolveToken to skip that token's replacement.
 */
using System;

namespace TaltaBex.Utils
{
    public class TokenResolverEventArgs : EventArgs
    {
        public TokenInfoType TokenData { get; set; }
        public bool Cancel { get; set; }
        public RoyalBase ContextObject { get; set; }
        public string ResolverMessage { get; set; }

        public TokenResolverEventArgs()
        {
            TokenData = null;
            Cancel = false;
            ResolverMessage = String.Empty;
        }
    }
}
