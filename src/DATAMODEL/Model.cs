/*
 * Entity Framework code-first mapping of an existing database: one context with a DbSet per table,
 * and a plain class per table whose nullable properties match nullable columns. Table names come
 * unchanged from the class names. ForeignKey attributes tie each child's id column to its
 * navigation property, which the business classes walk lazily. The context never creates or alters
 * the schema itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace DATAMODEL
{
    public class db_dalviDorEntities : DbContext
    {
        public db_dalviDorEntities()
            : base("name=db_dalviDorEntities")
        {
        }

        static db_dalviDorEntities()
        {
            // A null initializer stops EF from creating, checking or migrating the database, so
            // the tables must already match these classes.
            Database.SetInitializer<db_dalviDorEntities>(null);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, EF would look for pluralized table names; here each class maps to a
            // table spelled exactly as the class.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        /// <summary>
        /// The business classes query through these set names, but table names come from the entity
        /// classes, not from these properties.
        /// </summary>
        public virtual DbSet<USER> USERs { get; set; }
        public virtual DbSet<VENDOR> VENDORs { get; set; }
        public virtual DbSet<VENDOR_BRANCH> VENDOR_BRANCH { get; set; }
        public virtual DbSet<PYMENT> PYMENTs { get; set; }
        public virtual DbSet<BANK_RECORDS> BANK_RECORDS { get; set; }
        public virtual DbSet<OLD_CONTRACT> OLD_CONTRACT { get; set; }
        public virtual DbSet<ROUTE> ROUTEs { get; set; }
        public virtual DbSet<DRIVER> DRIVERs { get; set; }
        public virtual DbSet<VEHICLE> VEHICLEs { get; set; }
        public virtual DbSet<ROUTE_ENTREES> ROUTE_ENTREES { get; set; }
        public virtual DbSet<VENDOR_ROUTE_ENTRY> VENDOR_ROUTE_ENTRY { get; set; }
        public virtual DbSet<MAIN_STOCK> MAIN_STOCK { get; set; }
        public virtual DbSet<ST_ISSUE_STOCK> ST_ISSUE_STOCK { get; set; }
        public virtual DbSet<CANCEL_SLIP> CANCEL_SLIP { get; set; }
        public virtual DbSet<BANKS_NAME> BANKS_NAME { get; set; }
        public virtual DbSet<BANK_TO_BANK_TRANSCT> BANK_TO_BANK_TRANSCT { get; set; }
        public virtual DbSet<HEAD_NAME> HEAD_NAME { get; set; }
        public virtual DbSet<CASH_HEAD> CASH_HEAD { get; set; }
    }

    /// <summary>
    /// AccountsBO matches EMAIL and PWD together and accepts only a STATUS equal to true, so a null
    /// status blocks login just as false does.
    /// </summary>
    public class USER
    {
        [Key]
        public int USER_ID { get; set; }
        public string CNIC { get; set; }
        public string F_NAME { get; set; }
        public string L_NAME { get; set; }
        public string CONTACT_NO { get; set; }
        public string EMAIL { get; set; }
        public string PWD { get; set; }
        public bool? STATUS { get; set; }
        public int? TYPE { get; set; }
        public bool? SUPERVISION { get; set; }
        public bool? ADD_OPTION { get; set; }
        public bool? EDIT_OPTION { get; set; }
        public bool? DELETE_OPTION { get; set; }
        public bool? ADD_VOUCHER { get; set; }
    }

    public class VENDOR
    {
        [Key]
        public int VENDOR_ID { get; set; }
        public string CNIC { get; set; }
        /// <summary>
        /// Stored as raw bytes in a binary column.
        /// </summary>
        public byte[] IMAGE { get; set; }
        public bool? IS_ACTIVE { get; set; }
        public virtual ICollection<VENDOR_BRANCH> VENDOR_BRANCH { get; set; }
    }

    /// <summary>
    /// A vendor's branch on a route; ledgers, reports and rate changes all work per branch rather
    /// than per vendor.
    /// </summary>
    public class VENDOR_BRANCH
    {
        [Key]
        public int VENDOR_BRANCH_ID { get; set; }
        public int? VENDOR_ID { get; set; }
        public string VBNAME { get; set; }
        public string ADDRESS { get; set; }
        public string PHONE_NO { get; set; }
        public int? GOODS_ID { get; set; }
        public int? ROUTE_ID { get; set; }
        public double? RATE_FEMAN { get; set; }
        public double? MONTHLY_WASTE { get; set; }
        public bool? IS_ACTIVE { get; set; }
        public bool? IS_FIRST_BRANCH { get; set; }
        public int? CONTRACT_NO { get; set; }
        public decimal? PREVIOUS_BALANCE { get; set; }
        public DateTime? CONTRACT_DATE { get; set; }
        public int? CONTRACT_TYPE { get; set; }
        public DateTime? START_DATE { get; set; }
        public DateTime? END_DATE { get; set; }
        public int? PYMENT_TYPE { get; set; }
        /// <summary>
        /// Names the id property that backs the navigation below it; the id may be null, which
        /// leaves the navigation null.
        /// </summary>
        [ForeignKey("VENDOR_ID")]
        public virtual VENDOR VENDOR { get; set; }
        [ForeignKey("ROUTE_ID")]
        public virtual ROUTE ROUTE { get; set; }
        /// <summary>
        /// These collections are filled from the child classes' V_BRANCH_ID links and load lazily
        /// on first access, as Ledger uses them.
        /// </summary>
        public virtual ICollection<PYMENT> PYMENTs { get; set; }
        public virtual ICollection<BANK_RECORDS> BANK_RECORDS { get; set; }
        public virtual ICollection<VENDOR_ROUTE_ENTRY> VENDOR_ROUTE_ENTRY { get; set; }
    }

    public class PYMENT
    {
        /// <summary>
        /// New payments start active; Ledger sums advances only over active rows, so clearing the
        /// flag removes a payment from the total.
        /// </summary>
        public PYMENT()
        {
            this.IS_ACTIVE = true;
        }

        [Key]
        public int PYMENT_ID { get; set; }
        public decimal? ADVANCE_AMOUNT { get; set; }
        public int? VENDOR_ID { get; set; }
        public int? V_BRANCH_ID { get; set; }
        public int? CONTRACT_NO { get; set; }
        public int? BANK_ID { get; set; }
        public int? HEAD_NAME_ID { get; set; }
        public DateTime? TRANS_DATE { get; set; }
        public bool? IS_ACTIVE { get; set; }
        [ForeignKey("V_BRANCH_ID")]
        public virtual VENDOR_BRANCH VENDOR_BRANCH { get; set; }
    }

    public class BANK_RECORDS
    {
        /// <summary>
        /// New cheque records start active; ledger cheque totals need both this flag and an Active
        /// status.
        /// </summary>
        public BANK_RECORDS()
        {
            this.IS_ACTIVE = true;
        }

        [Key]
        public int BANK_ID { get; set; }
        public int? VANDOR_ID { get; set; }
        public int? V_BRANCH_ID { get; set; }
        public int? CONTRACT_NO { get; set; }
        public decimal? AMOUNT { get; set; }
        public DateTime? ISSUE_DATE { get; set; }
        public string CHEQUE_NO { get; set; }
        public DateTime? CASH_DATE { get; set; }
        public int? BANK_NAME_ID { get; set; }
        /// <summary>
        /// Holds ChequeStatus values as integers; queries compare against the enum cast to int.
        /// </summary>
        public int? STATUS { get; set; }
        public bool? IS_ACTIVE { get; set; }
        [ForeignKey("V_BRANCH_ID")]
        public virtual VENDOR_BRANCH VENDOR_BRANCH { get; set; }
        [ForeignKey("BANK_NAME_ID")]
        public virtual BANKS_NAME BANKS_NAME { get; set; }
    }

    /// <summary>
    /// Carries branch and vendor ids as plain columns with no navigation properties, so related
    /// rows must be fetched by id.
    /// </summary>
    public class OLD_CONTRACT
    {
        [Key]
        public int OLD_CONTRACT_ID { get; set; }
        public int VB_ID { get; set; }
        public int? V_ID { get; set; }
        public double? MONTHLY_WASTE { get; set; }
        public double? RATE_FE_MAN { get; set; }
        public int? CONTRACT_NO { get; set; }
        public DateTime? CONTRACT_DATE { get; set; }
        public int? CONTRACT_TYPL { get; set; }
        public decimal? PREVIOUS_BALANCE { get; set; }
        public int? PYMENT_TYPE { get; set; }
        public DateTime? START_DATE { get; set; }
        public DateTime? END_DATE { get; set; }
    }

    public class ROUTE
    {
        [Key]
        public int ROUTE_ID { get; set; }
        public string ROUTE_NAME { get; set; }
        public virtual ICollection<VENDOR_BRANCH> VENDOR_BRANCH { get; set; }
    }

    public class DRIVER
    {
        [Key]
        public int DRIVER_ID { get; set; }
        public string DR_NAME { get; set; }
    }

    public class VEHICLE
    {
        [Key]
        public int VEHICLE_ID { get; set; }
        public string VEHICLE_NO { get; set; }
    }

    /// <summary>
    /// One route trip with its machine weight, total weight and date, and the per-branch vendor
    /// rows collected on it. Reports compare ENTRY_DATE by whole days, and a null date is left out
    /// of every period.
    /// </summary>
    public class ROUTE_ENTREES
    {
        [Key]
        public int ID { get; set; }
        public int? ROUTE_ID { get; set; }
        public int? DRIVER_ID { get; set; }
        public int? VEHICLE_ID { get; set; }
        public DateTime? ENTRY_DATE { get; set; }
        public double? Machine_W { get; set; }
        public double? TOTAL_W { get; set; }
        /// <summary>
        /// Null counts as not verified, since queries test either != true or == true.
        /// </summary>
        public bool? IS_VERIFY { get; set; }
        [ForeignKey("ROUTE_ID")]
        public virtual ROUTE ROUTE { get; set; }
        [ForeignKey("DRIVER_ID")]
        public virtual DRIVER DRIVER { get; set; }
        [ForeignKey("VEHICLE_ID")]
        public virtual VEHICLE VEHICLE { get; set; }
        public virtual ICollection<VENDOR_ROUTE_ENTRY> VENDOR_ROUTE_ENTRY { get; set; }
    }

    /// <summary>
    /// One branch's slip within a route entry, with weight, rate and slip number; the ledger takes
    /// weight times rate as its amount.
    /// </summary>
    public class VENDOR_ROUTE_ENTRY
    {
        [Key]
        public int R_ENTRY_V_BRANCH_ID { get; set; }
        public int? R_ENTRY_ID { get; set; }
        public int? V_BRANCH_ID { get; set; }
        public int? ISSUE_ST_ID { get; set; }
        /// <summary>
        /// StationaryBO and RouteBO leave out rows with -1 here when listing used slips, and
        /// RouteBO also leaves out null.
        /// </summary>
        public long? SLIP_NO { get; set; }
        public double? V_WEIGHT { get; set; }
        public double? RATE { get; set; }
        public int? CONTRACT_NO { get; set; }
        public bool? IS_VERIFY { get; set; }
        [ForeignKey("R_ENTRY_ID")]
        public virtual ROUTE_ENTREES ROUTE_ENTREES { get; set; }
        [ForeignKey("V_BRANCH_ID")]
        public virtual VENDOR_BRANCH VENDOR_BRANCH { get; set; }
    }

    /// <summary>
    /// A received serial range of one stationery type, inclusive at both ends; StationaryBO keeps
    /// ranges of the same type from overlapping.
    /// </summary>
    public class MAIN_STOCK
    {
        [Key]
        public int MAIN_ST_ID { get; set; }
        public int? ST_TYPE_ID { get; set; }
        public long? START_SERIAL { get; set; }
        public long? END_SERIAL { get; set; }
    }

    /// <summary>
    /// A serial range issued to a route; IS_FINISHED is set once its serials are all used or
    /// cancelled, and finished issues drop out of the open lists.
    /// </summary>
    public class ST_ISSUE_STOCK
    {
        [Key]
        public int ST_ISSUE_STK_ID { get; set; }
        public int? ST_TYPE_ID { get; set; }
        public int? ROUTE_ID { get; set; }
        public long? START_ISSUE_SERIAL { get; set; }
        public long? END_ISSUE_SERIAL { get; set; }
        public DateTime? ISSUE_DATE { get; set; }
        public bool? IS_FINISHED { get; set; }
        [ForeignKey("ROUTE_ID")]
        public virtual ROUTE ROUTE { get; set; }
    }

    /// <summary>
    /// One cancelled serial of an issue; CANCEL_NO is not nullable, unlike the slip number on
    /// vendor rows.
    /// </summary>
    public class CANCEL_SLIP
    {
        [Key]
        public int CANCEL_SLIP_ID { get; set; }
        public int? ST_ISSUE_STK_ID { get; set; }
        public long CANCEL_NO { get; set; }
    }

    public class BANKS_NAME
    {
        [Key]
        public int BANKNAME_ID { get; set; }
        public string BANK_NAME { get; set; }
        public string BANK_FULL_NAME { get; set; }
    }

    /// <summary>
    /// Money moved between banks, linked to BANKS_NAME ids only through the plain BANKID_FROM and
    /// BANKID_TO columns.
    /// </summary>
    public class BANK_TO_BANK_TRANSCT
    {
        [Key]
        public int TRANSCT_ID { get; set; }
        public decimal? AMOUNT { get; set; }
        public DateTime? TRANSACT_DATE { get; set; }
        public string TRANSCT_TYPE { get; set; }
        public string TRANSACT_TEXT { get; set; }
        public int? BANKID_FROM { get; set; }
        public int? BANKID_TO { get; set; }
        public int? CREATED_BY { get; set; }
    }

    public class HEAD_NAME
    {
        [Key]
        public int HEAD_NAME_ID { get; set; }
        public string NAME { get; set; }
        public virtual ICollection<CASH_HEAD> CASH_HEAD { get; set; }
    }

    /// <summary>
    /// An amount booked under a head name on a date; NAME_HEAD_ID links it to HEAD_NAME and fills
    /// that class's CASH_HEAD collection.
    /// </summary>
    public class CASH_HEAD
    {
        [Key]
        public int CASH_HEAD_ID { get; set; }
        public int? NAME_HEAD_ID { get; set; }
        public decimal? TotalCashAmount { get; set; }
        public DateTime? Entry_Date { get; set; }
        [ForeignKey("NAME_HEAD_ID")]
        public virtual HEAD_NAME HEAD_NAME { get; set; }
    }
}
