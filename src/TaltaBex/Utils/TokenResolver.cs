/*
 * Replaces tokens written as an indicator character, a name and the indicator again, such as
 * $Name$, with values from ReplacementValues, and lets callers veto single tokens. Resolve runs
 * BeforeResolveToken for each entry. If a handler sets Cancel, the entry is skipped and logged;
 * otherwise it is replaced and AfterResolveToken runs. A doubled indicator stands for one literal
 * indicator. GetTokens finds the token names in a string under the same escaping rule, and
 * GetUnregisteredTokenInfo builds entries for four credential tokens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CytaTro.Utils;

namespace TaltaBex.Utils
{
    public class TokenResolver
    {
        public char TokenIndicator { get; set; }
        public string LogMessage { get; set; }
        /// <summary>
        /// Must be set before Resolve is called, because iterating a null list throws.
        /// </summary>
        public List<TokenInfoType> ReplacementValues { get; set; }
        /// <summary>
        /// These public delegate fields start out as empty delegates, so Resolve can invoke them
        /// without a null check; handlers are added with +=.
        /// </summary>
        public EventHandler<TokenResolverEventArgs> BeforeResolveToken = delegate { };
        public EventHandler<TokenResolverEventArgs> AfterResolveToken = delegate { };

        public TokenResolver(char tokenIndicator = '$')
        {
            TokenIndicator = tokenIndicator;
        }
        
        /// <summary>
        /// Example with '$' and one entry User=bob: "$$5 $User$" first becomes placeholder + "5
        /// bob", then the placeholder turns back into "$", giving "$5 bob".
        /// </summary>
        public string Resolve(string stringToResolve)
        {

            StringBuilder logMessage = new StringBuilder();

            // escape double token indicators
            string workString = stringToResolve.Replace(String.Format("{0}{0}", TokenIndicator), "<-pre-returnstring-escaping-special-algorythm-by-dana>tits</-pre-returnstring-escaping-special-algorythm-by-dana>");

            // Entries are applied in list order to the already changed string, so text inserted by
            // an earlier value can be matched by a later entry's name. One args object serves both
            // callbacks of an entry, and ContextObject is not set here.
            foreach (TokenInfoType tokenInfo in ReplacementValues)
            {

                var eventArgs = new TokenResolverEventArgs() {TokenData = tokenInfo, Cancel = false};
                BeforeResolveToken(this, eventArgs);

                if (!eventArgs.Cancel)
                {
                    // do the replacements
                    workString = workString.Replace(String.Format("{0}{1}{0}", TokenIndicator, tokenInfo.PropertyName), tokenInfo.PropertyValue);
                    AfterResolveToken(this, eventArgs);
                }
                else
                {
                    // policies prevent this token from being parsed
                    // do not replace, add to log
                    logMessage.AppendLine(String.Format("Token was ignored by policy {0}: {1}", tokenInfo.PolicyName, tokenInfo.PropertyName));
                }
            }

            // replace escaped double token indicators with simple token indicators
            workString = workString.Replace("<-pre-returnstring-escaping-special-algorythm-by-dana>tits</-pre-returnstring-escaping-special-algorythm-by-dana>", TokenIndicator.ToString());

            // Overwritten on each call; it is empty when no entry was cancelled.
            this.LogMessage = logMessage.ToString();
            return workString;
        }

        /// <summary>
        /// Example with '$': "a $Host$ $x y$ $$ $Port$" gives Host and Port. The space drops "$x",
        /// "y$" opens a token that the next space drops, and "$$" is skipped. An unclosed token at
        /// the end is dropped, and a repeated name is returned once per occurrence.
        /// </summary>
        public static List<string> GetTokens(string inputString, char tokenCharacter)
        {
            // parses inputString and returns tokens enclosed in tokenCharacters
            List<string> result = new List<string>();
            bool isTokenStart = false;
            int tokenStartIndex = 0;

            int i = 0;
            while (i < inputString.Length)
            {
                // stop interpreting token characters after a space
                if (inputString[i] == " ".ToCharArray()[0])
                {
                    isTokenStart = false;
                    i++;
                    continue;
                }
                if (inputString[i] == tokenCharacter)
                {
                    // check if double token character, if yes then skip those. double token characters are escaped.
                    if (i + 1 < inputString.Length && inputString[i + 1] == tokenCharacter)
                    {
                        isTokenStart = false;
                        i++;
                        i++;
                        continue;
                    }

                    if (isTokenStart)
                    {
                        // end of token
                        isTokenStart = false;
                        // Takes the text strictly between the opening and closing indicators.
                        string token = inputString.Substring(tokenStartIndex + 1, i - tokenStartIndex - 1);
                        if (token.Length > 0)
                        {
                            result.Add(token);
                        }
                    }
                    else
                    {
                        isTokenStart = true;
                        tokenStartIndex = i;
                    }
                }
                i++;
            }

            return result;
        }

        /// <summary>
        /// Matches the four names case-sensitively and returns null for any other token. Values
        /// come from effectiveCredentials when it is given, and otherwise from contextObject's
        /// effective username or password. Only the password entry carries a policy name, which
        /// Resolve writes to its log if that entry is cancelled.
        /// </summary>
        public TokenInfoType GetUnregisteredTokenInfo(string token, RoyalBase contextObject, CredentialInfo effectiveCredentials)
        {
            // we cannot provide real information about the resolved token value since we don't know how to resolve the token, plugins might.
            // so they are only templates containing an empty token value.
            var output = new TokenInfoType(token, String.Empty, "");

            switch (token)
            {
                case "EffectiveUsername":
                    output.PropertyValue = (effectiveCredentials != null ? effectiveCredentials.Username : contextObject.EffectiveUsername);
                    output.PolicyName = String.Empty;
                    break;
                case "EffectiveUserdomain":
                    output.PropertyValue = (effectiveCredentials != null ? StringExtensions.GetDomainFromString(effectiveCredentials.Username) : StringExtensions.GetDomainFromString(contextObject.EffectiveUsername));
                    output.PolicyName = String.Empty;
                    break;
                case "EffectiveUsernameWithoutDomain":
                    output.PropertyValue = (effectiveCredentials != null ? StringExtensions.GetUsernameFromString(effectiveCredentials.Username) : StringExtensions.GetUsernameFromString(contextObject.EffectiveUsername));
                    output.PolicyName = String.Empty;
                    break;
                case "EffectivePassword":
                    output.PropertyValue = (effectiveCredentials != null ? effectiveCredentials.Password : contextObject.EffectivePassword);
                    output.PolicyName = "DoNotAllowRevealPasswords";
                    break;
                default:
                    return null;
            }

            return output;
        }
    }
}
