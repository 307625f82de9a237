/*
 * Builds, on the SQL Server database named by the configured connection string, the tables the
 * mobile point-of-sale side reads and writes. The constructor makes one SqlHelper per instance,
 * and SetupDatabase then collects DDL scripts as DataModel entries and passes the whole list to
 * that helper in a single ExcuteByTransaction call. Every script is wrapped in an IF NOT EXISTS
 * guard on sysobjects or syscolumns, so calling SetupDatabase again against a database that
 * already has these objects creates nothing twice. The only state shared between the two members
 * is the _helper field, which must be set before SetupDatabase runs.
 */
using JALVINO.MobilePOS.Common;
using JALVINO.Tool.DB;
using System.Collections.Generic;

namespace JALVINO.MobilePOS.DAL
{
    /// <summary>
    /// Has no static state, so each instance carries its own helper and connection string, read
    /// from MobilePosConfig.Current when it is constructed.
    /// </summary>
    public class SetupDatabaseDAL
    {
        /// <summary>
        /// Set in the constructor and used only by SetupDatabase to run the collected scripts; a
        /// change to the configured connection string after construction does not reach an existing
        /// instance.
        /// </summary>
        SqlHelper _helper;
        /// <summary>
        /// Reads the connection string at construction time, so MobilePosConfig.Current must
        /// already be loaded and pointing at the target database before this object is created.
        /// </summary>
        public SetupDatabaseDAL()
        {
            if (_helper == null)
            {
                // All scripts in SetupDatabase go to the database this connection string names;
                // nothing in this class switches databases or schemas beyond the [dbo] prefix
                // written into the scripts themselves.
                _helper = new SqlHelper(MobilePosConfig.Current.ConnectionString);
            }
        }

        /// <summary>
        /// Collects every guarded DDL script in a fixed order and executes the list in one call at
        /// the end, so no script runs until all of them have been added. Because each script checks
        /// only whether its table or column exists, not its shape, editing a CREATE TABLE here does
        /// not change a table that already exists in a deployed database. To alter an existing
        /// table, add a separate syscolumns-guarded ALTER entry after the table's CREATE entry.
        /// </summary>
        public void SetupDatabase()
        {
            // Each DataModel here carries only SqlString; the list order is the order the scripts
            // are added, and entries that alter a table are placed after the entry that creates
            // that table.
            List<DataModel> list = new List<DataModel>();
            // OBJECT_ID returns NULL when no object of that name exists, and TYPE = 'U' limits the
            // check to user tables, so the table is created only when absent. The two-column
            // clustered key allows many devices per branch, such as ('0001','devA') and
            // ('0001','devB'). Inserting ('0001','devA') a second time raises an error because
            // IGNORE_DUP_KEY = OFF rejects the duplicate instead of skipping it silently.
            // ch_branchno is char(4), so '01' is stored blank-padded as '01  '.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_branch_mobiledevices_relation') AND  TYPE = 'U') BEGIN 

                        CREATE TABLE [dbo].[t_branch_mobiledevices_relation](
	                        [ch_branchno] [char](4) NOT NULL,
	                        [vch_mobiledevices] [nvarchar](50) NOT NULL,
                         CONSTRAINT [PK_t_branch_mobiledevices_relation] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_branchno] ASC,
	                        [vch_mobiledevices] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });
            // Keyed on iPadUid alone, so each device has at most one row here. hasRight is NOT
            // NULL with no default, so every insert must supply it. The remaining descriptive
            // columns, including Remark, accept NULL.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_register_info') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_register_info](
	                        [iPadUid] [varchar](64) NOT NULL,
	                        [iPadName] [varchar](64) NULL,
	                        [devType] [varchar](64) NULL,
	                        [operId] [varchar](6) NULL,
	                        [lastDate] [datetime] NULL,
	                        [hasRight] [varchar](1) NOT NULL,
                            Remark VARCHAR(100) null,
                         CONSTRAINT [PK_T_IPAD_REGISTER_INFO] PRIMARY KEY CLUSTERED 
                        (
	                        [iPadUid] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // The three-column key allows one row per combination of iPadUid, ch_seriesno and
            // intType. The same device and series can therefore appear once for each distinct
            // intType value, for example intType 1 and intType 2. A repeat of an existing triple
            // is rejected as a duplicate key.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_down_detail') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_down_detail](
	                            [iPadUid] [varchar](64) NOT NULL,
	                            [ch_seriesno] [varchar](4) NOT NULL,
	                            [intType] [int] NOT NULL,
                             CONSTRAINT [PK_T_IPAD_DOWN_DETAIL] PRIMARY KEY CLUSTERED 
                            (
	                            [iPadUid] ASC,
	                            [ch_seriesno] ASC,
	                            [intType] ASC
                            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                            ) ON [PRIMARY]
                    END" });

            // Holds one row per sys_var_id, at most 20 characters, with sys_var_value limited to
            // 80 characters and nullable. A value longer than 80 characters cannot be stored in
            // that column.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_sys_system') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_sys_system](
	                        [sys_var_id] [varchar](20) NOT NULL,
	                        [sys_var_name] [varchar](40) NOT NULL,
	                        [sys_var_value] [varchar](80) NULL,
	                        [is_changed] [char](2) NULL,
	                        [sys_var_desc] [varchar](100) NULL,
	                        [sys_ver_flag] [char](1) NULL,
	                        [sys_inited] [char](1) NULL,
	                        [memo] [varchar](20) NULL,
                         CONSTRAINT [PK_T_SYS_SYSTEM] PRIMARY KEY CLUSTERED 
                        (
	                        [sys_var_id] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });


            // pkid is IDENTITY(1,1), so the database numbers rows itself, starting at 1 and adding
            // 1 for each insert. Inserts should leave pkid out unless IDENTITY_INSERT is turned
            // on. bigClass and smallClass are varchar(4) and NOT NULL, so each layout row must
            // name both.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_page_layout') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_page_layout](
	                        [pkid] [int] IDENTITY(1,1) NOT NULL,
	                        [name] [varchar](20) NOT NULL,
	                        [pageNo] [int] NOT NULL,
	                        [bigClass] [varchar](4) NOT NULL,
	                        [smallClass] [varchar](4) NOT NULL,
	                        [layout] [int] NOT NULL,
                         CONSTRAINT [PK_t_ipad_page_layout] PRIMARY KEY CLUSTERED 
                        (
	                        [pkid] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });



            // Also numbers its own pkid from 1 upward. layoutId is a plain int column; no foreign
            // key to t_ipad_page_layout is declared here or anywhere in this method, so the
            // database does not stop a detail row from naming a layout that does not exist.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_page_detail') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_page_detail](
	                        [pkid] [int] IDENTITY(1,1) NOT NULL,
	                        [layoutId] [int] NOT NULL,
	                        [intId] [int] NOT NULL,
	                        [dishNo] [varchar](8) NOT NULL,
	                        [dishSpec] [varchar](20) NOT NULL,
	                        [laytype] [int] NOT NULL,
                         CONSTRAINT [PK_t_ipad_page_detail] PRIMARY KEY CLUSTERED 
                        (
	                        [pkid] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // Keyed on a two-character series code, so at most one name exists per code. A longer
            // code such as '123' does not fit in varchar(2).
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_dish_series') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_dish_series](
	                        [ch_seriesno] [varchar](2) NOT NULL,
	                        [vch_seriesname] [varchar](20) NOT NULL,
                         CONSTRAINT [PK_T_ipad_dish_series] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_seriesno] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // Type codes are unique only within a series, because the key is (ch_seriesno,
            // ch_typeno). ('01','0001') and ('02','0001') can both exist, while a second
            // ('01','0001') is rejected.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_dish_type') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_dish_type](
	                        [ch_seriesno] [varchar](2) NOT NULL,
	                        [ch_typeno] [varchar](4) NOT NULL,
	                        [vch_typename] [varchar](20) NOT NULL,
                         CONSTRAINT [PK_T_ipad_dish_type] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_seriesno] ASC,
	                        [ch_typeno] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // Keyed on ch_dishno alone, so each dish maps to exactly one series and type pair in
            // this table. Moving a dish means updating its row rather than inserting another.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_bt_dish') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[t_ipad_bt_dish](
	                        [ch_dishno] [varchar](7) NOT NULL,
	                        [ch_seriesno] [varchar](2) NOT NULL,
	                        [ch_typeno] [varchar](4) NOT NULL,
                         CONSTRAINT [PK_T_ipad_bt_dish] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_dishno] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END"});


            // The table is first created with no primary key, then extra columns are added, and
            // only then is the clustered key on int_flowID attached. On a fresh table these ALTERs
            // succeed because every added column is nullable. int_flowID is IDENTITY(1,1), so rows
            // are numbered 1, 2, 3 and so on by the database. status, ch_sendflag, ch_print and
            // ch_deal are NOT NULL with no defaults, so inserts must give them values. SET
            // ANSI_PADDING ON takes effect for the columns added after it.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cybr_u_tmp_orderdish_qu') AND  TYPE = 'U') BEGIN                         
                        CREATE TABLE [dbo].[cybr_u_tmp_orderdish_qu](
	                        [int_flowID] [int] IDENTITY(1,1) NOT NULL,
	                        [ch_billno] [char](15) NOT NULL,
	                        [ch_tableno] [char](4) NOT NULL,
	                        [int_id] [int] NOT NULL,
	                        [ch_dishno] [char](7) NULL,
	                        [vch_spec] [varchar](20) NULL,
	                        [num_num] [numeric](10, 2) NULL,
	                        [num_back] [numeric](10, 2) NULL,
	                        [num_price] [numeric](10, 2) NULL,
	                        [num_price_org] [numeric](10, 2) NULL,
	                        [num_price_add] [numeric](10, 2) NULL,
	                        [int_discount] [int] NULL,
	                        [vch_memberno] [varchar](20) NULL,
	                        [ch_consult] [char](1) NULL,
	                        [ch_suitflag] [char](1) NULL,
	                        [ch_suitno] [char](7) NULL,
	                        [ch_specialflag] [char](1) NULL,
	                        [ch_faviurable] [char](1) NULL,
	                        [ch_presentflag] [char](1) NULL,
	                        [ch_hungflag] [char](1) NULL,
	                        [vch_operID] [varchar](6) NULL,
	                        [dt_operdate] [datetime] NULL,
	                        [vch_computer] [varchar](30) NULL,
	                        [ch_payno] [char](15) NULL,
	                        [wirless_no] [varchar](10) NULL,
	                        [vch_orspe] [varchar](20) NULL,
	                        [ch_ordishno] [char](7) NULL,
	                        [ch_saveflag] [char](1) NULL,
	                        [ch_alreadypay] [char](1) NULL,
	                        [parent_flowid] [int] NULL,
	                        [ch_upflag] [char](1) NULL,
	                        [int_suititem] [int] NULL,
	                        [num_price_add_suit] [decimal](18, 2) NULL,
	                        [ch_dishflag] [varchar](1) NULL,
	                        [vch_table_print] [char](1) NULL,
	                        [ch_hand] [char](1) NULL,
	                        [ch_orderstate] [char](1) NULL,
	                        [dt_orderdate] [datetime] NULL,
	                        [vch_chktext] [varchar](200) NULL,
	                        [num_amount] [numeric](10, 2) NULL,
	                        [ch_specialflag_m] [char](1) NULL,
	                        [int_oldid] [int] NULL,
	                        [num_changamt] [decimal](18, 2) NULL,
	                        [ch_mcountflag] [char](1) NULL,
	                        [num_mcount] [numeric](18, 2) NULL,
	                        [ch_allowanceflag] [char](1) NULL,
	                        [ch_allowanceno] [char](10) NULL,
	                        [num_allowance] [numeric](18, 2) NULL,
	                        [ch_bookno] [varchar](15) NULL,
	                        [orderid] [varchar](50) NULL,
	                        [status] [int] NOT NULL,
	                        [mobile] [varchar](50) NULL,
	                        [note] [varchar](400) NULL,
	                        [tablenumber] [varchar](50) NULL,
	                        [people] [int] NULL,
	                        [ch_sendflag] [char](1) NOT NULL,
	                        [ch_billno_old] [varchar](20) NULL,
	                        [ch_print] [char](1) NOT NULL,
	                        [ch_deal] [char](1) NOT NULL,
	                        [contact] [varchar](50) NULL,
	                        [diningtime] [datetime] NULL,
	                        [vch_address] [varchar](60) NULL,
	                        [ch_payflag] [char](1) NULL,
	                        [ch_wxpayno] [varchar](100) NULL,
	                        [ch_paymode] [char](1) NULL,
	                        [ch_state] [char](1) NULL,
	                        [orderno] [varchar](50) NULL,
	                        [ch_isread] [char](1) NULL,
	                        [ch_memberno] [varchar](20) NULL,
	                        [num_card_remain] [decimal](10, 2) NULL,
	                        [num_card_point] [decimal](10, 2) NULL,
	                        [num_point] [decimal](10, 2) NULL,
	                        [back_reason] [varchar](100) NULL
                        ) ON [PRIMARY]
                        SET ANSI_PADDING ON
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [vch_cardno] [varchar](20) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [vch_vouchername] [varchar](50) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [vch_dish_memo] [varchar](50) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [num_disamt] [decimal](18, 2) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [vch_memo] [varchar](60) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [num_payrealamount] [numeric](18, 2) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [num_price_org1] [decimal](18, 2) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [ch_pageflag] [char](1) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [ch_getfoodno] [varchar](10) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [AgreeReturnStatus] [varchar](20) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [ReturnStatus] [varchar](20) NULL
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD [RefundStatus] [varchar](20) NULL
                        /****** Object:  Index [PK_CYBR_U_TMP_ORDERDISH_QU]    Script Date: 07/19/2019 16:35:30 ******/
                        ALTER TABLE [dbo].[cybr_u_tmp_orderdish_qu] ADD  CONSTRAINT [PK_CYBR_U_TMP_ORDERDISH_QU] PRIMARY KEY CLUSTERED 
                        (
	                        [int_flowID] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    END"});




            // flowId is IDENTITY(1,1) and is the only key, so the same iPadId and iPadKey pair can
            // repeat across rows. Money and quantity columns are numeric(12,2), holding up to
            // 9,999,999,999.99. In this CREATE, branchno is varchar(4) NOT NULL and vch_reason is
            // nvarchar(256), so on a new database both columns already exist when the column
            // guards that follow are checked.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_orderdish') AND  TYPE = 'U') BEGIN
                    CREATE TABLE [dbo].[t_ipad_orderdish](
	                    [flowId] [int] IDENTITY(1,1) NOT NULL,
	                    [iPadId] [varchar](64) NOT NULL,
	                    [iPadKey] [int] NOT NULL,
	                    [tableNo] [varchar](4) NOT NULL,
	                    [dishNo] [varchar](8) NOT NULL,
	                    [dishSpec] [varchar](20) NULL,
	                    [dishQnty] [numeric](12, 2) NULL,
	                    [salePrice] [numeric](12, 2) NULL,
	                    [addPrice] [numeric](12, 2) NULL,
	                    [int_discount] [int] NULL,
	                    [suitFlag] [char](1) NULL,
	                    [suitNo] [varchar](8) NULL,
	                    [suitAddPrice] [numeric](12, 2) NULL,
	                    [specPriceFlag] [char](1) NULL,
	                    [seatFlag] [char](1) NULL,
	                    [seatDishNo] [varchar](10) NULL,
	                    [presentFlag] [char](1) NULL,
	                    [presentOperId] [varchar](6) NULL,
	                    [presentDishNo] [varchar](8) NULL,
	                    [presentDishSpec] [varchar](20) NULL,
	                    [presentReason] [varchar](60) NULL,
	                    [suspendFlag] [char](1) NULL,
	                    [mobileNo] [varchar](24) NULL,
	                    [operId] [varchar](6) NULL,
	                    [operDate] [datetime] NULL,
	                    [flag] [char](1) NULL,
	                    [checkText] [varchar](256) NULL,
	                    [spid] [int] NULL,
                        [vch_reason] [nvarchar](256) null, 
	                    [branchno] [varchar](4) NOT NULL,
                     CONSTRAINT [PK_T_IPAD_ORDERDISH] PRIMARY KEY CLUSTERED 
                    (
	                    [flowId] ASC
                    )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                    ) ON [PRIMARY]
                    END"});

            // syscolumns is checked for this table's id and the column name, so the ALTER runs
            // only on a database where t_ipad_orderdish already existed without vch_reason. On a
            // database where the CREATE above has just run, the column is present and this entry
            // does nothing.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (select 1 from syscolumns where id=object_id('t_ipad_orderdish') and name='vch_reason') BEGIN
                          ALTER TABLE t_ipad_orderdish ADD vch_reason varchar(60) null    
                    END" });

            // Runs only when an existing t_ipad_orderdish lacks branchno; the column is then added
            // as nullable, because adding a NOT NULL column without a default would fail on a
            // table that already holds rows.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (select 1 from syscolumns where id=object_id('t_ipad_orderdish') and name='branchno') BEGIN
                          ALTER TABLE t_ipad_orderdish ADD branchno varchar(60) null    
                    END" });



            // Rows are numbered by the flowId identity. iPadId, iPadKey and iPadOrderKey are plain
            // columns with no declared link to t_ipad_orderdish. chType is varchar(1) and makeId
            // is varchar(10), both NOT NULL, so each memo row must carry both. qnty and addPrice
            // are numeric(10,2), up to 99,999,999.99.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_ipad_order_makememo') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[t_ipad_order_makememo](
	                        [flowId] [int] IDENTITY(1,1) NOT NULL,
	                        [iPadId] [varchar](64) NOT NULL,
	                        [iPadKey] [int] NOT NULL,
	                        [iPadOrderKey] [int] NOT NULL,
	                        [dishNo] [varchar](8) NOT NULL,
	                        [chType] [varchar](1) NOT NULL,
	                        [makeId] [varchar](10) NOT NULL,
	                        [makeMemo] [varchar](50) NULL,
	                        [qnty] [numeric](10, 2) NULL,
	                        [addPrice] [numeric](10, 2) NULL,
	                        [operDate] [datetime] NULL,
	                        [branchno] [varchar](4) NOT NULL,
                         CONSTRAINT [PK_T_IPAD_ORDER_MAKEMEMO] PRIMARY KEY CLUSTERED 
                        (
	                        [flowId] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // Same pattern as the order-dish column guards: on a newly created table branchno is
            // already present and this does nothing. On an older table it adds branchno as
            // nullable so that existing rows do not block the ALTER.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (select 1 from syscolumns where id=object_id('t_ipad_order_makememo') and name='branchno') BEGIN
                          ALTER TABLE t_ipad_order_makememo ADD branchno varchar(4) null    
                    END" });


            // The key is (NumType, CreateDate, BranchNo), so there is one row, with its
            // CurrentIndex, per type, date text and branch combination. For example ('01',
            // '20240101', '0001') and ('01', '20240102', '0001') are separate rows. CreateDate is
            // stored as varchar(20), so values compare as text rather than as dates, and the key
            // treats differently formatted strings for the same day as different rows.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('base_BillNo') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[base_BillNo](
                            [NumType] varchar(2) not null ,
                            [CreateDate] varchar(20) not null ,
                            [CurrentIndex] int not null,
	                        [BranchNo] [varchar](4) NOT NULL
                         CONSTRAINT [PK_Base_BillNo] PRIMARY KEY CLUSTERED 
                        (
	                        [NumType] ASC,
	                        [CreateDate] ASC,
	                        [BranchNo] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END"});

            // Column defaults are declared inline, so an insert that omits them gets num_maxface
            // 0, most flag columns 'N', and ch_incomeflag 'Y'. ch_paymodeno is the single key and
            // holds at most two characters. num_rate is numeric(18,4), keeping four decimal
            // places, for example 0.0125. ch_paymodeno, vch_paymode and ch_type have no defaults
            // and must be supplied.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cybr_bt_mobilePos_paymode') AND  TYPE = 'U') BEGIN
                           CREATE TABLE [dbo].[cybr_bt_mobilePos_paymode](
	                            ch_paymodeno varchar(2) NOT NULL,
                                vch_paymode varchar(20) NOT NULL,
                                ch_type char(1) NOT NULL,
                                num_rate numeric(18, 4) NULL,
                                ch_shortcut char(1) NULL,
                                num_maxface numeric(10, 2) NOT NULL DEFAULT (0),
                                ch_pointflag char(1) NULL DEFAULT ('N'),
                                ch_check char(1) NOT NULL DEFAULT ('N'),
                                ch_ticketno varchar(4) NULL,
                                ch_validflag char(1) NULL DEFAULT ('N'),
                                ch_hang char(1) NULL DEFAULT ('N'),
                                ch_member char(1) NULL DEFAULT ('N'),
                                ch_bus char(1) NULL DEFAULT ('N'),
                                ch_incomeflag char(1) NULL DEFAULT ('Y'),
                                ch_ctrl char(1) NULL DEFAULT ('N'),
                                ch_free char(1) NULL DEFAULT ('N'),
                                ch_receivedflag char(1) NULL DEFAULT ('N'), 
                                ch_validflag_pos varchar(1)
                             CONSTRAINT [PK_cybr_bt_mobilePos_paymode] PRIMARY KEY CLUSTERED 
                            (
	                            [ch_paymodeno] ASC
                            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                            ) ON [PRIMARY]
                    END"});

            // int_flowid is IDENTITY(1,1) and is the only key, so rows are never deduplicated by
            // content. vch_description is nvarchar, which keeps Unicode text up to 1000
            // characters. The other text columns are varchar and are stored in the database's code
            // page.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('t_sys_journal_tmp') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[t_sys_journal_tmp](
	                        [int_flowid] [int] IDENTITY(1,1) NOT NULL,
	                        [ch_branchno] [varchar](4) NOT NULL,
	                        [vch_module] [varchar](20) NOT NULL,
	                        [vch_function] [varchar](20) NOT NULL,
	                        [vch_description] [nvarchar](1000) NULL,
	                        [vch_billtype] [varchar](100) NULL,
	                        [vch_billno] [varchar](100) NULL,
	                        [vch_operid] [varchar](6) NULL,
	                        [vch_powerid] [varchar](6) NULL,
	                        [dt_operdate] [datetime] NULL,
	                        [vch_computer] [varchar](20) NULL,
                         CONSTRAINT [PK_T_SYS_JOURNAL_TMP] PRIMARY KEY CLUSTERED 
                        (
	                        [int_flowid] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                    END" });

            // int_flowID is a plain int here rather than an identity, so callers must supply it.
            // The key (ch_branchno, int_flowID, UUID) lets the same branch and flow number appear
            // more than once, as long as UUID differs. UUID is added NOT NULL before any default
            // exists; this succeeds only because the table has just been created and is still
            // empty. The later DEFAULT (newid()) then gives each insert that omits UUID a fresh
            // value. ANSI_PADDING is OFF for ch_pageflag, UUID and vch_posno and ON for ch_new,
            // ch_dishprint and kz_flowid, which fixes how each column stores trailing blanks.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_orderdish_tmp') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[cyhq_u_orderdish_tmp](
	                        [ch_branchno] [char](4) NOT NULL,
	                        [int_flowID] [int] NOT NULL,
	                        [ch_billno] [char](15) NOT NULL,
	                        [ch_tableno] [char](4) NOT NULL,
	                        [int_id] [int] NOT NULL,
	                        [ch_dishno] [char](7) NULL,
	                        [vch_spec] [varchar](20) NULL,
	                        [num_num] [numeric](10, 2) NULL,
	                        [num_back] [numeric](10, 2) NULL,
	                        [num_price] [numeric](10, 2) NULL,
	                        [num_price_org] [numeric](10, 2) NULL,
	                        [num_price_add] [numeric](10, 2) NULL,
	                        [int_discount] [int] NULL,
	                        [vch_memberno] [varchar](20) NULL,
	                        [ch_consult] [char](1) NULL,
	                        [ch_suitflag] [char](1) NULL,
	                        [ch_suitno] [char](7) NULL,
	                        [ch_specialflag] [char](1) NULL,
	                        [ch_faviurable] [char](1) NULL,
	                        [ch_presentflag] [char](1) NULL,
	                        [ch_hungflag] [char](1) NULL,
	                        [vch_operID] [varchar](6) NULL,
	                        [dt_operdate] [datetime] NULL,
	                        [vch_computer] [varchar](30) NULL,
	                        [ch_payno] [char](15) NULL,
	                        [wirless_no] [varchar](10) NULL,
	                        [vch_orspe] [varchar](20) NULL,
	                        [ch_ordishno] [char](7) NULL,
	                        [ch_saveflag] [char](1) NULL,
	                        [ch_alreadypay] [char](1) NULL,
	                        [parent_flowid] [int] NULL,
	                        [ch_upflag] [char](1) NULL,
	                        [int_suititem] [int] NULL,
	                        [num_price_add_suit] [decimal](18, 2) NULL,
	                        [ch_dishflag] [varchar](1) NULL,
	                        [vch_table_print] [char](1) NULL,
	                        [ch_hand] [char](1) NULL,
	                        [ch_orderstate] [char](1) NULL,
	                        [num_amount] [numeric](10, 2) NULL,
	                        [ch_specialflag_m] [char](1) NULL,
	                        [ch_mcountflag] [char](1) NULL,
	                        [num_mcount] [numeric](18, 2) NULL,
	                        [ch_allowanceflag] [char](1) NULL,
	                        [ch_allowanceno] [char](10) NULL,
	                        [num_allowance] [numeric](18, 2) NULL,
	                        [int_oldid] [int] NULL,
	                        [num_changamt] [decimal](18, 2) NULL,
	                        [num_price_org1] [numeric](10, 2) NULL
                        ) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [ch_pageflag] [char](1) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [UUID] [uniqueidentifier] NOT NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [vch_posno] [varchar](30) NULL
                        SET ANSI_PADDING ON
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [ch_new] [char](1) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [ch_dishprint] [char](7) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD [kz_flowid] [varchar](50) NULL
                        /****** Object:  Index [PK_cyhq_u_orderdish_tmp]    Script Date: 08/13/2019 17:16:04 ******/
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  CONSTRAINT [PK_cyhq_u_orderdish_tmp] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_branchno] ASC,
	                        [int_flowID] ASC,
	                        [UUID] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('N') FOR [ch_alreadypay]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT (0) FOR [num_amount]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('N') FOR [ch_specialflag_m]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('N') FOR [ch_mcountflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT (0.00) FOR [num_mcount]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('N') FOR [ch_allowanceflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT (0.00) FOR [num_allowance]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT (0) FOR [num_changamt]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('') FOR [vch_posno]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_tmp] ADD  DEFAULT ('0') FOR [ch_new]
                    END" });

            // The five-column key (branch, bill, table, int_id, int_pm_id) identifies one memo
            // line. UUID is generated by its newid() default but is not part of the key. int_id
            // and int_pm_id are smallint, limited to -32768 through 32767. ch_materialflag and
            // UUID are added NOT NULL while the table is still empty, and their defaults ('N' and
            // newid()) are attached afterwards. An insert that omits either column therefore still
            // succeeds.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_orderdish_memo_tmp') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[cyhq_u_orderdish_memo_tmp](
	                        [ch_branchno] [char](4) NOT NULL,
	                        [ch_billno] [varchar](15) NOT NULL,
	                        [ch_tableno] [varchar](4) NOT NULL,
	                        [int_id] [smallint] NOT NULL,
	                        [int_pm_id] [smallint] NOT NULL,
	                        [vch_print_memo] [varchar](50) NULL,
	                        [num_price_add] [numeric](10, 2) NULL,
	                        [num_num] [numeric](10, 2) NULL,
	                        [num_back] [numeric](10, 2) NULL,
	                        [ch_hand] [char](1) NULL,
	                        [ch_qtyflag] [char](1) NULL,
	                        [ch_upflag] [char](1) NULL
                        ) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_materialflag] [char](1) NOT NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_no] [varchar](4) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [UUID] [uniqueidentifier] NOT NULL
                        /****** Object:  Index [PK_CYHQ_U_ORDERDISH_MEMO]    Script Date: 08/13/2019 17:27:54 ******/
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  CONSTRAINT [PK_CYHQ_U_ORDERDISH_MEMO_TMP] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_branchno] ASC,
	                        [ch_billno] ASC,
	                        [ch_tableno] ASC,
	                        [int_id] ASC,
	                        [int_pm_id] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_materialflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                    END" });

            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_orderdish_memo_tmp') AND  TYPE = 'U') BEGIN 
                        CREATE TABLE [dbo].[cyhq_u_orderdish_memo_tmp](
	                        [ch_branchno] [char](4) NOT NULL,
	                        [ch_billno] [varchar](15) NOT NULL,
	                        [ch_tableno] [varchar](4) NOT NULL,
	                        [int_id] [smallint] NOT NULL,
	                        [int_pm_id] [smallint] NOT NULL,
	                        [vch_print_memo] [varchar](50) NULL,
	                        [num_price_add] [numeric](10, 2) NULL,
	                        [num_num] [numeric](10, 2) NULL,
	                        [num_back] [numeric](10, 2) NULL,
	                        [ch_hand] [char](1) NULL,
	                        [ch_qtyflag] [char](1) NULL,
	                        [ch_upflag] [char](1) NULL
                        ) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_materialflag] [char](1) NOT NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_no] [varchar](4) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [UUID] [uniqueidentifier] NOT NULL
                        /****** Object:  Index [PK_CYHQ_U_ORDERDISH_MEMO]    Script Date: 08/13/2019 17:27:54 ******/
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  CONSTRAINT [PK_CYHQ_U_ORDERDISH_MEMO_TMP] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_branchno] ASC,
	                        [ch_billno] ASC,
	                        [ch_tableno] ASC,
	                        [int_id] ASC,
	                        [int_pm_id] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_materialflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                    END" });

            // One row per branch and bill number, from the (ch_branchno, ch_billno) key. UUID is
            // declared in the CREATE itself, and its newid() default is attached afterwards.
            // ch_busmode and ch_bustype are NOT NULL with no default and must be supplied. An
            // insert that omits them gets ch_upflag 'N', int_flowNo 0, ch_business '1', and zero
            // for the deposit and service amounts. DEFAULT ((0)) means the same as DEFAULT (0).
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_master_tmp') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[cyhq_u_master_tmp](
                        [ch_branchno] [char](4) NOT NULL,
                        [ch_billno] [char](15) NOT NULL,
                        [ch_state] [char](1) NULL,
                        [ch_workno] [varchar](20) NULL,
                        [vch_operID] [varchar](6) NULL,
                        [dt_operdate] [datetime] NULL,
                        [vch_cancel] [varchar](6) NULL,
                        [dt_cancel] [datetime] NULL,
                        [int_hangbillno] [int] NULL,
                        [vch_disproject] [varchar](40) NULL,
                        [ch_main_tableno] [char](4) NULL,
                        [ch_busmode] [char](1) NOT NULL,
                        [ch_bustype] [char](4) NOT NULL,
                        [ch_upflag] [char](1) NOT NULL,
                        [int_flowNo] [int] NULL,
                        [ch_business] [char](1) NULL,
                        [UUID] [uniqueidentifier] NOT NULL,
                        [num_deposit] [decimal](18, 2) NULL,
                        [ch_bookno] [varchar](12) NULL,
                        [num_service_temp] [decimal](18, 2) NULL,
                        [int_service_discount] [int] NULL,
                        CONSTRAINT [PK_CYHQ_U_MASTER_TMP] PRIMARY KEY CLUSTERED 
                        (
                        [ch_branchno] ASC,
                        [ch_billno] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT (0) FOR [int_flowNo]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT ('1') FOR [ch_business]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT ((0)) FOR [num_deposit]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT ((0)) FOR [num_service_temp]
                        ALTER TABLE [dbo].[cyhq_u_master_tmp] ADD  DEFAULT ((0)) FOR [int_service_discount]
                    END" });

            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_orderdish_memo_tmp') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[cyhq_u_orderdish_memo_tmp](
	                        [ch_branchno] [char](4) NOT NULL,
	                        [ch_billno] [varchar](15) NOT NULL,
	                        [ch_tableno] [varchar](4) NOT NULL,
	                        [int_id] [smallint] NOT NULL,
	                        [int_pm_id] [smallint] NOT NULL,
	                        [vch_print_memo] [varchar](50) NULL,
	                        [num_price_add] [numeric](10, 2) NULL,
	                        [num_num] [numeric](10, 2) NULL,
	                        [num_back] [numeric](10, 2) NULL,
	                        [ch_hand] [char](1) NULL,
	                        [ch_qtyflag] [char](1) NULL,
	                        [ch_upflag] [char](1) NULL
                        ) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_materialflag] [char](1) NOT NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [ch_no] [varchar](4) NULL
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD [UUID] [uniqueidentifier] NOT NULL
                        /****** Object:  Index [PK_CYHQ_U_ORDERDISH_MEMO]    Script Date: 08/13/2019 17:34:34 ******/
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  CONSTRAINT [PK_CYHQ_U_ORDERDISH_MEMO_TMP] PRIMARY KEY CLUSTERED 
                        (
	                        [ch_branchno] ASC,
	                        [ch_billno] ASC,
	                        [ch_tableno] ASC,
	                        [int_id] ASC,
	                        [int_pm_id] ASC
                        )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT ('N') FOR [ch_materialflag]
                        ALTER TABLE [dbo].[cyhq_u_orderdish_memo_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                    END" });

            // The key includes ch_tableno, so one bill can hold several tables, for example
            // ('0001','B001','T01') and ('0001','B001','T02'). Columns created while ANSI_PADDING
            // is OFF do not keep trailing blanks in varchar values, so 'AB  ' is stored as 'AB'.
            // An insert that omits them gets ch_upflag 'N', a new UUID, zero book and service
            // amounts, and ch_origin 'XX'.
            list.Add(new DataModel() { SqlString = @" IF NOT EXISTS (SELECT 1 FROM  SYSOBJECTS WHERE  ID = OBJECT_ID('cyhq_u_table_tmp') AND  TYPE = 'U') BEGIN
                        CREATE TABLE [dbo].[cyhq_u_table_tmp](
                            [ch_branchno] [char](4) NOT NULL,
                            [ch_billno] [char](15) NOT NULL,
                            [ch_tableno] [char](4) NOT NULL,
                            [ch_state] [char](1) NULL,
                            [int_person] [int] NULL,
                            [vch_memo] [varchar](40) NULL,
                            [vch_operID] [varchar](6) NULL,
                            [dt_operdate] [datetime] NULL,
                            [vch_cancel] [varchar](6) NULL,
                            [dt_cancel] [datetime] NULL,
                            [int_print] [int] NULL,
                            [num_cost] [numeric](10, 2) NULL,
                            [ch_payno] [char](15) NULL,
                            [num_deposit] [numeric](10, 2) NULL,
                            [ch_continue] [char](15) NULL,
                            [ch_workno] [varchar](20) NULL,
                            [ch_upflag] [char](1) NULL,
                            [UUID] [uniqueidentifier] NOT NULL,
                            [ch_bookno] [varchar](12) NULL,
                            [ch_wayno] [char](2) NULL,
                            [vch_markid] [varchar](6) NULL,
                            [vch_waiter] [varchar](6) NULL,
                            [num_book] [decimal](18, 2) NULL,
                            [vch_carid] [varchar](30) NULL,
                            [ch_price] [char](1) NULL,
                            [vch_wbillno] [varchar](20) NULL,
                            [num_trans_service] [decimal](18, 2) NULL,
                            [dt_service_begin] [datetime] NULL,
                            [ch_lockman] [varchar](10) NULL,
                            [ch_getfoodno] [varchar](10) NULL,
                            [ch_origin] [char](2) NULL,
                            CONSTRAINT [PK_CYHQ_U_TABLE_TMP] PRIMARY KEY CLUSTERED 
                            (
                            [ch_branchno] ASC,
                            [ch_billno] ASC,
                            [ch_tableno] ASC
                            )WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]
                        ) ON [PRIMARY]

                        SET ANSI_PADDING OFF
                        ALTER TABLE [dbo].[cyhq_u_table_tmp] ADD  DEFAULT ('N') FOR [ch_upflag]
                        ALTER TABLE [dbo].[cyhq_u_table_tmp] ADD  DEFAULT (newid()) FOR [UUID]
                        ALTER TABLE [dbo].[cyhq_u_table_tmp] ADD  DEFAULT ((0)) FOR [num_book]
                        ALTER TABLE [dbo].[cyhq_u_table_tmp] ADD  DEFAULT ((0)) FOR [num_trans_service]
                        ALTER TABLE [dbo].[cyhq_u_table_tmp] ADD  DEFAULT ('XX') FOR [ch_origin]
                    END" });

            // The list is handed over in the order built above, so a table's CREATE entry comes
            // before any syscolumns guard that checks the same table. Nothing is caught here: any
            // exception thrown by the helper propagates to the caller of SetupDatabase.
            _helper.ExcuteByTransaction(list);


        }


    }
}
