/*
 * Stores access rules in a tree keyed by domain names and decides whether a context and token may
 * reach a domain. A domain can be given as a slash-separated string, as separate strings or as a
 * list; the first two forms become a list and go to the list overload. Access grants when any rule
 * stored at exactly that node grants; rules at parent or child nodes are not consulted. AddRule
 * creates path nodes as needed, while Access, RemoveRule and RemoveDomain only look nodes up.
 */
namespace ZENMETIX.Toolbox.Security.Access
{
    using ZENMETIX.Toolbox.Base;
    using ZENMETIX.Toolbox.Data.Collections;
    using ZENMETIX.Toolbox.Data.Extensions;

    using System;
    using System.Collections.Generic;

    public class AccessManager : ObjectBase
    {
        protected Tree<string, List<AccessRule>> mRuleTree_;

        public AccessManager()
        {
            mRuleTree_ = new Tree<string, List<AccessRule>>();
        }

        protected List<string> GetDomainTree(string domainPath)
        {            
            List<string> domainList = new List<string>();
            if(!domainPath.IsNullOrEmpty())
            {
                // Splitting drops empty parts, so "/a//b/" and "a/b" both give [a, b]. An empty
                // result addresses the root node.
                domainList.AddRange(domainPath.Split("/", StringSplitOptions.RemoveEmptyEntries));
            }
            return domainList;
        }

        public virtual bool Access(AccessContext context, string domain, AccessToken token)
        {
            return Access(context, GetDomainTree(domain), token);
        }

        public virtual bool Access(AccessContext context, AccessToken token, params string[] domainPath)
        {
            return Access(context, new List<string>(domainPath), token);
        }

        public virtual bool Access(AccessContext context, IList<string> domainPath, AccessToken token)
        {
            // This lookup never creates nodes, and a null or empty path reaches the root node.
            TreeBranch<string, List<AccessRule>> node = mRuleTree_.Root.Get(domainPath, false);
            if(node != null && node.Value != null)
            {
                foreach(AccessRule rule in node.Value)
                {
                    // Rules are tried in the order they were added, and the first rule that grants
                    // ends the search.
                    if(rule.Access(context, token))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual bool AddRule(string domain, AccessRule rule)
        {
            return AddRule(GetDomainTree(domain), rule);
        }

        public virtual bool AddRule(AccessRule rule, params string[] domainPath)
        {
            return AddRule(new List<string>(domainPath), rule);
        }

        public virtual bool AddRule(IList<string> domainPath, AccessRule rule)
        {
            try
            {
                // A null path is refused here, although Get would treat it as the root.
                if(rule == null || domainPath == null)
                {
                    return false;
                }
                
                TreeBranch<string,List<AccessRule>> node = mRuleTree_.Root.Get(domainPath, true);
                if(node.Value == null)
                {
                    node.Value = new List<AccessRule>();
                }
                // The same rule may be added twice, and each addition is a separate entry.
                node.Value.Add(rule);

                return true;
            }
            catch (Exception e)
            {
                LogDebug("AccessManager AddRule exception: ".Append(e));
            }
            return false;
        }

        public virtual bool RemoveRule(string domain, AccessRule rule)
        {
            return RemoveRule(GetDomainTree(domain), rule);
        }

        public virtual bool RemoveRule(AccessRule rule, params string[] domainPath)
        {
            return RemoveRule(new List<string>(domainPath), rule);
        }

        public virtual bool RemoveRule(IList<string> domainPath, AccessRule rule)
        {
            try
            {
                if(rule == null || domainPath == null)
                {
                    return false;
                }

                TreeBranch<string, List<AccessRule>> node = mRuleTree_.Root.Get(domainPath, false);

                if(node == null || node.Value == null)
                {
                    return false;
                }

                if(node.Value.Contains(rule))
                {
                    // Removes only the first entry equal to the rule, so a rule added twice
                    // remains once.
                    node.Value.Remove(rule);
                    return true;
                }                
            }
            catch (Exception e)
            {
                LogDebug("AccessManager AddRule exception: ".Append(e));
            }
            return false;
        }

        public virtual bool RemoveDomain(string domain)
        {
            return RemoveDomain(GetDomainTree(domain));
        }

        public virtual bool RemoveDomain(params string[] domainPath)
        {
            return RemoveDomain(new List<string>(domainPath));
        }

        public virtual bool RemoveDomain(IList<string> domainPath)
        {
            TreeBranch<string, List<AccessRule>> node = mRuleTree_.Root.Get(domainPath, false);
            // Detaches the node and its whole subtree from its parent. The root has no parent, so
            // an empty path returns false.
            return node != null && node.Root != null && node.Root.RemoveBranch(node);                         
        }
    }
}
