/*
 * Extends strings with $-delimited token substitution against a RoyalBase object, and with a
 * helper that builds a "- Duplicate" name for a copy placed in a folder. The shorter ResolveTokens
 * overload does the resolving: it sorts each token into a registered property, a password property
 * or a resolver-supplied lookup, then hands the values to a TokenResolver. The longer overload
 * runs it on the context object and, when a second object is given, again for tokens prefixed with
 * "this.". FindDuplicateName recurses on its own output and loops over folder names to pick a
 * numbered suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaltaBex.Utils
{
    public static class TokenExtensions
    {
        /// <summary>
        /// Two-pass resolution. A null input gives an empty string, and without thisResolverObject
        /// the result is just the first pass.
        /// </summary>
        public static string ResolveTokens(this string inputString, RoyalBase contextObject,
            CredentialInfo effectiveCredentials = null, RoyalBase thisResolverObject = null, CredentialInfo thisResolverObjectCreds = null,
            Action<object, TokenResolverEventArgs> logAction = null,
            Action<object, TokenResolverEventArgs> beforeAction = null,
            Action<object, TokenResolverEventArgs> afterAction = null)
        {
            if (inputString == null)
                return string.Empty;

            // This call binds to the shorter overload, because logAction sits in the slot where
            // that overload expects an action.
            string firstPass = ResolveTokens(inputString, contextObject, effectiveCredentials, logAction, beforeAction, afterAction);

            if (thisResolverObject == null)
                return firstPass;

            const string ThisToken = "this.";
            bool hadAThisToken = false;
            // Example: the token this.Name is replaced by Name everywhere that text appears in the
            // string. The second pass then resolves it against thisResolverObject with
            // thisResolverObjectCreds. If no token starts with this., the second pass is skipped.
            foreach (string token in TokenResolver.GetTokens(firstPass, '$'))
            {
                if (token.StartsWith(ThisToken))
                {
                    firstPass = firstPass.Replace(token, token.Substring(ThisToken.Length));
                    hadAThisToken = true;
                }
            }

            if (hadAThisToken)
                firstPass = ResolveTokens(firstPass, thisResolverObject, thisResolverObjectCreds, logAction, beforeAction, afterAction);

            return firstPass;
        }

        /// <summary>
        /// A null input gives an empty string, and a null contextObject returns the input
        /// unchanged. The callbacks are forwarded from the resolver's events only when they are
        /// given.
        /// </summary>
        public static string ResolveTokens(this string inputString, RoyalBase contextObject, CredentialInfo effectiveCredentials,
            Action<object, TokenResolverEventArgs> logAction = null, Action<object, TokenResolverEventArgs> beforeResolveTokenCallback = null,
            Action<object, TokenResolverEventArgs> afterResolveTokenCallback = null)
        {
            if (inputString == null)
                return string.Empty;
            if (contextObject == null)
                return inputString;

            StringBuilder unMatchedTokens = new StringBuilder();
            TokenResolver resolver = new TokenResolver('$');
            List<TokenInfoType> tokenInfos = new List<TokenInfoType>();
            resolver.BeforeResolveToken += (sender, e) =>
                {
                    if (beforeResolveTokenCallback != null)
                    {
                        beforeResolveTokenCallback(sender, e);
                    }
                };
            resolver.AfterResolveToken += (sender, e) =>
                {
                    if (afterResolveTokenCallback != null)
                    {
                        afterResolveTokenCallback(sender, e);
                    }
                };

            string extraArgument = string.Empty;
            foreach (string token in TokenResolver.GetTokens(inputString, resolver.TokenIndicator))
            {
                // Reset for each token so the password marker does not carry over to the next one.
                extraArgument = string.Empty;
                if (contextObject.RegisteredPasswordProperties.ContainsKey(token))
                    extraArgument = "DoNotAllowRevealPasswords";
                // Tokens that are neither kind of registered property go to
                // GetUnregisteredTokenInfo with the credentials. A null answer adds the token as
                // its own line in unMatchedTokens.
                if (!contextObject.RegisteredPasswordProperties.ContainsKey(token) && !contextObject.RegisteredProperties.ContainsKey(token))
                {
                    TokenInfoType unRegisteredToken = resolver.GetUnregisteredTokenInfo(token, contextObject, effectiveCredentials);
                    if (unRegisteredToken != null)
                        tokenInfos.Add(unRegisteredToken);
                    else
                        unMatchedTokens.AppendLine(token);
                }
                else
                    tokenInfos.Add(new TokenInfoType(token, contextObject.GetPropertyValueByName(token), extraArgument));
            }
            // Unmatched tokens are reported in a single log call with a null sender, and only when
            // logAction is given. Resolution goes ahead either way.
            if (!string.IsNullOrWhiteSpace(unMatchedTokens.ToString()) && logAction != null)
                logAction(null, new TokenResolverEventArgs() { ResolverMessage = unMatchedTokens.ToString(), ContextObject = contextObject });
            resolver.ReplacementValues = tokenInfos;
            return resolver.Resolve(inputString);
        }

        /// <summary>
        /// Returns name unchanged when no child outside the trashcan uses it. Otherwise it adds or
        /// raises a "- Duplicate" suffix.
        /// </summary>
        public static string FindDuplicateName(this string name, RoyalFolder folder)
        {
            // This first check uses GetChildren(false, ...), whereas the candidate checks below
            // use GetRoyalObject. Both exclude the trashcan.
            if (folder.GetChildren(false, ObjectScopes.ExcludeTrashcan).Where(c => c.Name == name).Count() == 0)
                return name;

            // Example: if Web is taken, the result is Web - Duplicate. If that is taken too, it
            // recurses with Web - Duplicate 2.
            if (!name.Contains(" - Duplicate ") && !name.EndsWith(" - Duplicate"))
            {
                string DupName = string.Format("{0} - Duplicate", name);
                if (folder.GetRoyalObject<RoyalBase>(ObjectScopes.ExcludeTrashcan).Where(n => n.Name == DupName).Count() > 0)
                    return FindDuplicateName(string.Format("{0} {1}", DupName, 2), folder);
                else
                    return DupName;
            }
            else if (name.EndsWith(" - Duplicate"))
                return FindDuplicateName(string.Format("{0} {1}", name, 2), folder);
            else
            {
                try
                {
                    // Example: Web - Duplicate 2 splits into Web, -, Duplicate and 2. The number
                    // is raised until no object uses the name, giving Web - Duplicate 3 if 2
                    // exists. If the last word is not a number, the result is the name with -
                    // Duplicate appended, with no further lookup.
                    string[] split = name.Split(" ".ToCharArray());
                    if (split.Length > 3 && split[split.Length - 2] == "Duplicate")
                    {
                        int suffixValue = 0;
                        if (Int32.TryParse(split[split.Length - 1], out suffixValue))
                        {
                            split[split.Length - 1] = suffixValue.ToString();
                            string NewName = string.Join(" ", split);
                            while (folder.GetRoyalObject<RoyalBase>(ObjectScopes.ExcludeTrashcan).Where(n => n.Name == NewName).Count() > 0)
                            {
                                suffixValue++;
                                split[split.Length - 1] = suffixValue.ToString();
                                NewName = string.Join(" ", split);
                            }
                            return NewName;
                        }
                        else
                            return string.Format("{0} - Duplicate", name);
                    }
                    else
                        return string.Format("{0} - Duplicate", name);
                }
                catch
                {
                    // Any exception while splitting or searching falls back to appending the
                    // suffix.
                    return string.Format("{0} - Duplicate", name);
                }
            }
        }
    }
}
