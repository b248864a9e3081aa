/*
 * Lists and adds drivers, vehicles, bank names and bank transfers, each through the object's own
 * context, and saves every add at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.SettingBO
{
    public class SettingBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        public List<DRIVER> getAllDrivers()
        {
            return db.DRIVERs.ToList();
        }

        public List<VEHICLE> getAllVehicles()
        {
            return db.VEHICLEs.ToList();
        }

        // Bank/AddBalanceToBank stores a nameless BANKS_NAME each time: it is no bank to list or choose.
        public List<BANKS_NAME> getAllBanks()
        {
            // The first ToList loads every row, so the name filter runs in memory.
            return db.BANKS_NAME.ToList().Where(b => !String.IsNullOrEmpty(b.BANK_NAME)).ToList();
        }

        public void AddnewDriver(DRIVER driver)
        {
            db.DRIVERs.Add(driver);
            db.SaveChanges();
        }

        public void AddnewVehicle(VEHICLE vehicle)
        {
            db.VEHICLEs.Add(vehicle);
            db.SaveChanges();
        }

        public BANKS_NAME AddnewBankName(BANKS_NAME bank)
        {
            db.BANKS_NAME.Add(bank);
            db.SaveChanges();
            return bank;
        }

        /// <summary>
        /// Unlike BankBO.BankTransaction, this stores the row without checking the source bank's
        /// balance.
        /// </summary>
        public void AddnewBankTransact(BANK_TO_BANK_TRANSCT transact)
        {
            db.BANK_TO_BANK_TRANSCT.Add(transact);
            db.SaveChanges();
        }
    }
}
