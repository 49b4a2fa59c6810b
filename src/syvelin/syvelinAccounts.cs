using System.Collections.Generic;
using syvelin.Storage;

namespace syvelin
{
    /// <summary>
    /// The saved logins of setting.eden (tables LOGIN, LOGINRESOURCES and LOGINRESOLVE, keyed by
    /// name). allAccounts lists them favourites first; favoriteAccounts and accounts split them
    /// into favourites and the others. defaultAccount holds the skin's demo logins, which the
    /// callers store on first run.
    /// </summary>
    public class syvelinAccounts : syvelinIAccounts
    {
        List<syvelinIAccount> m_all = new List<syvelinIAccount>();
        List<syvelinIAccount> m_favorite = new List<syvelinIAccount>();
        List<syvelinIAccount> m_accounts = new List<syvelinIAccount>();
        List<syvelinIAccount> m_default;

        public syvelinAccounts(List<syvelinIAccount> defaultAccount = null)
        {
            m_default = defaultAccount ?? new List<syvelinIAccount>();
        }

        public IList<syvelinIAccount> favoriteAccounts { get { return m_favorite; } }
        public IList<syvelinIAccount> accounts { get { return m_accounts; } }
        public IList<syvelinIAccount> allAccounts { get { return m_all; } }
        public List<syvelinIAccount> defaultAccount { get { return m_default; } }

        public void LoadStorage()
        {
            List<Data.Setting.LoginResources> resources = Data.Setting.LoadAllLoginsResources();
            List<Data.Setting.LoginResolve> resolves = Data.Setting.LoadAllLoginsResolve();
            m_all.Clear();
            m_favorite.Clear();
            m_accounts.Clear();
            foreach (Data.Setting.Login login in Data.Setting.LoadAllLogins())
            {
                syvelinAccount account = new syvelinAccount()
                {
                    name = login.NAME, host = login.HOST, user = login.USER, password = login.PASSWORD,
                    isFavorite = login.FAVORITE > 0, notification = login.NOTIFICATION, isEditable = login.IS_EDITABLE,
                    autoResolveIP = login.AUTORESOLVEIP == "1" ? true : login.AUTORESOLVEIP == "0" ? (bool?)false : null,
                    color = syvelinAccount.COLOR, colorName = syvelinAccount.COLORNAME
                };
                Data.Setting.LoginResources resource = resources.Find(r => r.NAME == login.NAME);
                if (resource != null)
                {
                    account.color = resource.COLOR;
                    account.colorName = resource.COLORNAME;
                    account.image = resource.TEXTURE;
                }
                Data.Setting.LoginResolve resolve = resolves.Find(r => r.NAME == login.NAME);
                Dictionary<string, object> data = (resolve == null || string.IsNullOrEmpty(resolve.DATA)) ? null : syvelinJson.Parse(resolve.DATA);
                if (data != null)
                {
                    if (data.ContainsKey("serial")) account.serial = syvelinJson.GetValueAsString(data["serial"]);
                    if (data.ContainsKey("license")) account.license = syvelinJson.GetValueAsString(data["license"]);
                }
                m_all.Add(account);
                (account.isFavorite ? m_favorite : m_accounts).Add(account);
            }
        }

        /// <summary>
        /// Stores the account under its name, replacing one of the same name. A favourite becomes
        /// the only favourite.
        /// </summary>
        public void AddStorage(syvelinIAccount account)
        {
            Data.Setting.SaveLogin(new Data.Setting.Login()
            {
                NAME = account.name, HOST = account.host, USER = account.user, PASSWORD = account.password,
                FAVORITE = account.isFavorite ? 1 : 0, NOTIFICATION = account.notification, IS_EDITABLE = account.isEditable,
                AUTORESOLVEIP = account.autoResolveIP == null ? "" : (account.autoResolveIP.Value ? "1" : "0")
            });
            Data.Setting.SaveLoginResources(new Data.Setting.LoginResources()
            {
                NAME = account.name,
                COLOR = string.IsNullOrEmpty(account.color) ? syvelinAccount.COLOR : account.color,
                COLORNAME = string.IsNullOrEmpty(account.colorName) ? syvelinAccount.COLORNAME : account.colorName,
                TEXTURE = account.image
            });
            LoadStorage();
        }

        /// <summary>
        /// Replaces oldAccount by newAccount; the cached address of the old name is dropped and
        /// resolved again on the next connection.
        /// </summary>
        public void ChangeStorage(syvelinIAccount oldAccount, syvelinIAccount newAccount)
        {
            RemoveStorage(oldAccount.name);
            AddStorage(newAccount);
        }

        public void RemoveStorage(string name)
        {
            Data.Setting.DeleteLogin(name);
            Data.Setting.DeleteLoginResources(name);
            Data.Setting.DeleteLoginResolve(name);
            LoadStorage();
        }

        public void SetFavoriteStorage(string name, bool isFavorite)
        {
            Data.Setting.SetFavoriteLogin(name, isFavorite);
            LoadStorage();
        }

        /// <summary>
        /// Returns name, or name with " (n)" added when a stored account already has it.
        /// </summary>
        public string EnsureNoDuplicateName(string name)
        {
            string result = name;
            for (int i = 1; m_all.Exists(a => a.name == result); i++)
            {
                result = name + " (" + i + ")";
            }
            return result;
        }
    }
}
