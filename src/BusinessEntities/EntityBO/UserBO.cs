using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;
using DATAMODEL.CUSTOM_MODEL;

namespace BusinessEntities.EntityBO
{
    public class UserBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<USER> allUsers()
        {
            throw new NotImplementedException();
        }

        public void CreateUsers(USER user)
        {
            throw new NotImplementedException();
        }

        public void UpdateUsers(USER user)
        {
            throw new NotImplementedException();
        }

        public void DeleteUsers(USER user)
        {
            throw new NotImplementedException();
        }
    }
}
