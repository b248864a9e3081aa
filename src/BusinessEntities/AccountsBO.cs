/*
 * Finds the user with matching email and password whose status is true; no match yields null and
 * false.
 */
using System.Linq;
using DATAMODEL;

namespace BusinessEntities
{
    public class AccountsBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public bool AuthenticateUser(string email, string pwd, out USER user)
        {
            user = db.USERs.FirstOrDefault(u => u.EMAIL == email && u.PWD == pwd && u.STATUS == true);
            return user != null;
        }
    }
}
