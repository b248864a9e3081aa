/*
 * Lists, adds, updates and deletes USER rows. An update copies the given object's scalar values
 * onto the stored row found by USER_ID, so the object passed in need not be tracked.
 */
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class UserBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<USER> allUsers()
        {
            return db.USERs.ToList();
        }

        public void CreateUsers(USER user)
        {
            db.USERs.Add(user);
            db.SaveChanges();
        }

        public void UpdateUsers(USER user)
        {
            USER stored = db.USERs.Find(user.USER_ID);
            db.Entry(stored).CurrentValues.SetValues(user);
            db.SaveChanges();
        }

        public void DeleteUsers(USER user)
        {
            db.USERs.Remove(db.USERs.Find(user.USER_ID));
            db.SaveChanges();
        }
    }
}
