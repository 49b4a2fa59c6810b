/*
 * Exposes favorite, regular and combined account lists; defaultAccount is typed as a List rather
 * than a single account.
 */
using System.Collections.Generic;

namespace syvelin
{
    public interface syvelinIAccounts
    {
        IList<syvelinIAccount>  favoriteAccounts    { get; }
        IList<syvelinIAccount>  accounts            { get; }
        IList<syvelinIAccount>  allAccounts         { get; }
        List<syvelinIAccount>   defaultAccount      { get; }
    }
}
