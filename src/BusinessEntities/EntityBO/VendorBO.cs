/*
 * Reads and writes vendors, vendor branches, payments, cheques and old contracts through one
 * Entity Framework context owned by the object. Every method, and any transaction from
 * BeginTransaction, shares that context. Each Add method saves at once and returns the generated
 * key or the saved entity, which callers can use to link the rows they add next. Updates load the
 * stored row by key and copy chosen fields onto it. GetVendorContractNoBYVBID is static and opens
 * its own short-lived context, so it stays outside any transaction begun here.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DATAMODEL;

namespace BusinessEntities.EntityBO
{
    public class VendorBO
    {
        db_dalviDorEntities db = new db_dalviDorEntities();

        // Every save of this object's calls joins the transaction until it is committed or disposed.
        public DbContextTransaction BeginTransaction()
        {
            return db.Database.BeginTransaction();
        }

        public List<VENDOR_BRANCH> GetAllVendors()
        {
            // Inactive branches are included, unlike the route lookups below, which keep only
            // active ones.
            return db.VENDOR_BRANCH.OrderBy(x => x.VBNAME).ToList();
        }

        public VENDOR GetVendorByID(int id)
        {
            return db.VENDORs.Find(id);
        }

        public VENDOR_BRANCH GetVendorBranchByID(int id)
        {
            return db.VENDOR_BRANCH.Find(id);
        }

        public List<VENDOR_BRANCH> GetAllVendorsByRouteId(int RouteID)
        {
            return db.VENDOR_BRANCH.Where(x => x.ROUTE_ID == RouteID && x.IS_ACTIVE == true).ToList();
        }

        public List<VENDOR_BRANCH> GetAllVendorsByRouteIdWithPayment(int RouteID, int PaymentType)
        {
            return db.VENDOR_BRANCH.Where(x => x.ROUTE_ID == RouteID && x.IS_ACTIVE == true && x.PYMENT_TYPE == PaymentType).ToList();
        }

        /// <summary>
        /// Only CNIC changes, plus the image when one is given; a null image keeps the stored one.
        /// A vendor id that is not stored gives a NullReferenceException.
        /// </summary>
        public void UpdateVendor(VENDOR vendor)
        {
            VENDOR stored = db.VENDORs.Find(vendor.VENDOR_ID);
            stored.CNIC = vendor.CNIC;
            if (vendor.IMAGE != null)
            {
                stored.IMAGE = vendor.IMAGE;
            }
            db.SaveChanges();
        }

        public int AddnewVendorBranch(VENDOR_BRANCH branch)
        {
            db.VENDOR_BRANCH.Add(branch);
            db.SaveChanges();
            // SaveChanges has filled in the generated key, so the returned id can link the rows
            // added next.
            return branch.VENDOR_BRANCH_ID;
        }

        public PYMENT AddnewPyment(PYMENT pyment)
        {
            db.PYMENTs.Add(pyment);
            db.SaveChanges();
            return pyment;
        }

        public int AddnewBank(BANK_RECORDS record)
        {
            db.BANK_RECORDS.Add(record);
            db.SaveChanges();
            return record.BANK_ID;
        }

        public int AddnewVendor(VENDOR vendor)
        {
            db.VENDORs.Add(vendor);
            db.SaveChanges();
            return vendor.VENDOR_ID;
        }

        public void AddOldContract(OLD_CONTRACT contract)
        {
            db.OLD_CONTRACT.Add(contract);
            db.SaveChanges();
        }

        /// <summary>
        /// Returns the whole vendor row, by the same lookup as GetVendorByID.
        /// </summary>
        public VENDOR getVendorImage(int id)
        {
            return db.VENDORs.Find(id);
        }

        // The renewed contract's fields go onto the stored branch; a contract of type 3 has no dates or payment type.
        public VENDOR_BRANCH UpdateVendor_Branch(VENDOR_BRANCH branch, int contractType)
        {
            // Fields not copied here, such as IS_ACTIVE and VENDOR_ID, keep their stored values.
            // The branch must exist.
            VENDOR_BRANCH stored = db.VENDOR_BRANCH.Find(branch.VENDOR_BRANCH_ID);
            stored.PHONE_NO = branch.PHONE_NO;
            stored.ADDRESS = branch.ADDRESS;
            stored.VBNAME = branch.VBNAME;
            stored.GOODS_ID = branch.GOODS_ID;
            stored.ROUTE_ID = branch.ROUTE_ID;
            stored.RATE_FEMAN = branch.RATE_FEMAN;
            stored.MONTHLY_WASTE = branch.MONTHLY_WASTE;
            // The contract type comes from the argument, not from branch.CONTRACT_TYPE.
            stored.CONTRACT_TYPE = contractType;
            stored.PREVIOUS_BALANCE = branch.PREVIOUS_BALANCE;
            stored.CONTRACT_DATE = branch.CONTRACT_DATE;
            stored.CONTRACT_NO = branch.CONTRACT_NO;
            stored.START_DATE = contractType == 3 ? null : branch.START_DATE;
            stored.END_DATE = contractType == 3 ? null : branch.END_DATE;
            stored.PYMENT_TYPE = contractType == 3 ? null : branch.PYMENT_TYPE;
            db.SaveChanges();
            return stored;
        }

        public static int GetVendorContractNoBYVBID(int id)
        {
            using (db_dalviDorEntities context = new db_dalviDorEntities())
            {
                // A null contract number reads as 1. A branch id that is not stored gives a
                // NullReferenceException.
                return context.VENDOR_BRANCH.Find(id).CONTRACT_NO ?? 1;
            }
        }

        /// <summary>
        /// A null rate is returned as null. The branch must exist.
        /// </summary>
        public double? GetVnedorRateByID(int id)
        {
            return db.VENDOR_BRANCH.Find(id).RATE_FEMAN;
        }
    }
}
