namespace ZENMETIX.Toolbox.Security.Access
{
    using ZENMETIX.Toolbox.Base;
    using ZENMETIX.Toolbox.Data.Extensions;

    using System;
    using System.Linq;
        
    public abstract class AccessRule : ObjectBaseSimple
    {
        public abstract bool ConfigDone();
        public abstract bool Access(AccessContext accessContext, AccessToken token);

        private static readonly string[] TrueSigns = { "true", "+" };
        private static readonly string[] FalseSigns = { "false", "-" };

        public static string FirstTrueSign { get { return TrueSigns[0]; } }
        public static string FirstFalseSign { get { return FalseSigns[0]; } }

        public static bool DetectFalse(string[] configLineElements)
        {
            return configLineElements != null && configLineElements.Any(DetectFalse);
        }

        public static bool DetectFalse(string element)
        {
            if(element == null)
            {
                return false;
            }
            return element.IsNullOrEmpty() || FalseSigns.Contains(element);
        }

        public static bool DetectTrue(string [] configLineElems)
        {
            return configLineElems != null && configLineElems.Any(DetectTrue);
        }

        public static bool DetectTrue(string element)
        {
            if(element == null)
            {
                return false;
            }
            return TrueSigns.Contains(element);
        }
    }

    public class AccessToken : ObjectWithId<string>
    {
        public AccessToken(string id)
        {
            mId_ = id;
        }

        public override string ToString()
        {
            return Id;
        }

        public virtual bool IsValid()
        {
            return !mId_.IsNullOrEmpty();
        }
    }

    public abstract class TokenBasedAccessRule : AccessRule
    {
        /// <summary>
        /// returns the currently set pass token
        /// </summary>
        public AccessToken PassToken
        {
            get; set;
        }

        /// <summary>
        /// Returns true if the currently set pass token is generally open (+/true)
        /// or if it's not null and their id's match
        /// </summary>
        /// <param name="token">token to be validated</param>
        protected virtual bool ValidateToken(AccessToken token)
        {
            if(PassToken == null)
            {
                return false;
            }

            if(DetectTrue(PassToken.Id))
            {
                return true; // pass token is meant to be visible to all
            }

            // validate, if pass token is requestable by comparing the id's
            if(token == null || token.Id == null)
            {
                return false;
            }
            if(PassToken.Id != token.Id)
            {
                return false;
            }
            return true;
        }
    }
}
