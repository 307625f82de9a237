-- Store database (PostgreSQL) of the mobile POS's XSK services (028 Actions/Services/XSK, Business/XSK):
-- the tables and views that their SQL names and 016_EVMETORThirdAPI/sql/schema.sql lacks, with the columns
-- that the SQL reads or writes. Run 016's schema.sql first: the columns below are added to its tables.
create table if not exists cybr_bt_dish_series (ch_seriesno varchar(10), vch_seriesname varchar(40));
create table if not exists cybr_bt_dish_special (int_flowid int, ch_dishno varchar(20), vch_spec varchar(20), num_price1 numeric(13,2), ch_m_typeno varchar(10), ch_state char(1),
  dt_begin timestamp, dt_end timestamp, dt_starttime timestamp, dt_endtime timestamp,
  ch_sun char(1), ch_mon char(1), ch_tues char(1), ch_wed char(1), ch_thurs char(1), ch_friday char(1), ch_sat char(1));
create table if not exists cybr_bt_dish_unit (ch_unitno varchar(10), vch_unitname varchar(20));
create table if not exists cybr_bt_project (ch_projectno varchar(10), vch_projectname varchar(40), ch_dishflag char(1), dt_begin timestamp, dt_end timestamp,
  dt_begintime timestamp, dt_endtime timestamp, ch_sun char(1), ch_mon char(1), ch_tues char(1), ch_wed char(1), ch_thurs char(1), ch_friday char(1), ch_sat char(1));
create table if not exists cybr_bt_project_detail (ch_projectno varchar(10), ch_typeno varchar(10), int_discount int);
create table if not exists cybr_cp_material (ch_no varchar(10), ch_materialno varchar(20));
create table if not exists cybr_sys_company (vch_servername varchar(60), vch_database varchar(40), vch_logid varchar(20), vch_logpass varchar(40));
create table if not exists cybr_sys_emp (vch_empno varchar(10), vch_empname varchar(20));
create table if not exists cybr_sys_operator (vch_operid varchar(10), int_discount int, num_free numeric(13,2), ch_free_mode char(1), int_discount_free int);
create table if not exists cybr_sys_oper_purview (vch_operid varchar(10), ch_purviewno varchar(10));
create table if not exists cybr_sys_parameter (vch_parameter varchar(40), vch_value varchar(100));
create table if not exists cybr_u_day_sumup (dt_date timestamp, dt_begin timestamp, dt_end timestamp);
create table if not exists cybr_u_orderdish_log (int_orderflow int, ch_type char(1), vch_impower varchar(10), vch_reason varchar(40), vch_memo varchar(100));
create table if not exists cybr_u_orderdish_memo (ch_billno varchar(20), ch_tableno varchar(10), int_id int, ch_no varchar(10), num_num numeric(13,2), num_back numeric(13,2),
  num_price_add numeric(13,2), vch_print_memo varchar(60), ch_materialflag char(1));
create table if not exists cybr_u_out_log (ch_billno varchar(20), ch_tableno varchar(10), int_id int);
create table if not exists cybr_u_tmp_togo (ch_billno varchar(20));
-- the mobile POS only clears the menu page layouts (CookbookFormatService.ClearAllFormat)
create table if not exists t_ipad_page_detail ();
create table if not exists t_ipad_page_layout ();
create table if not exists t_m_curamount_hang (vch_memberno varchar(20), vch_amount varchar(40));
create table if not exists t_m_member_hang_type (ch_typeno varchar(10));
-- no file names the tables behind the charge-account members: here it holds the columns read
create table if not exists v_m_member_hang (vch_memberno varchar(20), vch_member varchar(40), ch_typeno varchar(10), vch_tel varchar(20), vch_handtel varchar(20),
  dt_birthday timestamp, vch_cardno varchar(20), vch_group varchar(60), vch_no varchar(20), dt_limit timestamp, num_no_limit numeric(13,2));
create table if not exists t_stbr_dish_material (ch_dishno varchar(20), ch_materialno varchar(20), ch_master char(1));
create table if not exists t_stbr_material (ch_materialno varchar(20), ch_material_unitno varchar(10), ch_material_sales_unitno varchar(10));
create table if not exists t_stbr_material_unit (ch_material_unitno varchar(10), vch_material_unitname varchar(20));
create table if not exists t_sys_journal (vch_module varchar(20), vch_function varchar(20), vch_description varchar(100), vch_billtype varchar(20), vch_billno varchar(20),
  vch_operid varchar(10), vch_powerid varchar(10), dt_operdate timestamp, vch_computer varchar(40));
create table if not exists t_sys_system (sys_var_id varchar(40), sys_var_value varchar(100));

alter table cybr_bt_dish add column if not exists ch_unitno varchar(10);
alter table cybr_bt_dish_type add column if not exists ch_seriesno varchar(10);
alter table cybr_bt_paymode add column if not exists ch_type char(1), add column if not exists ch_incomeflag char(1);
alter table cybr_u_master add column if not exists ch_main_tableno varchar(10), add column if not exists dt_operdate timestamp;
alter table cybr_u_tmp_table add column if not exists ch_payno varchar(20);
alter table cybr_u_table add column if not exists ch_billno varchar(20), add column if not exists vch_memo varchar(100);
alter table cybr_u_tmp_orderdish_memo add column if not exists ch_materialflag char(1);
alter table cybr_u_checkout_master add column if not exists num_discount numeric(13,2), add column if not exists num_present numeric(13,2),
  add column if not exists ch_bustype varchar(2), add column if not exists vch_memberno varchar(20), add column if not exists ch_hq char(1);
alter table cybr_u_checkout_detail add column if not exists num_payamount numeric(13,2), add column if not exists num_face numeric(13,2),
  add column if not exists vch_voucherno varchar(20), add column if not exists vch_no varchar(20), add column if not exists vch_cardno varchar(20),
  add column if not exists num_card_remain numeric(13,2), add column if not exists num_card_point numeric(13,2), add column if not exists num_point numeric(13,2),
  add column if not exists num_change numeric(13,2), add column if not exists num_change_rmb numeric(13,2);
alter table cybr_u_orderdish add column if not exists int_flowid int, add column if not exists ch_suitflag char(1), add column if not exists ch_specialflag char(1),
  add column if not exists ch_hungflag char(1), add column if not exists ch_pageflag char(1), add column if not exists ch_mcountflag char(1),
  add column if not exists ch_dishflag char(1), add column if not exists ch_faviurable char(1), add column if not exists ch_allowanceflag char(1);
alter table cybr_u_tmp_orderdish add column if not exists ch_payno varchar(20), add column if not exists int_flowid int, add column if not exists ch_suitno varchar(10),
  add column if not exists ch_consult char(1), add column if not exists num_changamt numeric(13,2), add column if not exists vch_memo varchar(100),
  add column if not exists ch_hungflag char(1), add column if not exists ch_pageflag char(1), add column if not exists ch_mcountflag char(1),
  add column if not exists ch_dishflag char(1), add column if not exists ch_faviurable char(1), add column if not exists ch_allowanceflag char(1);

-- the tables of a day's bills: settled (cybr_u_*) and open (cybr_u_tmp_*)
create or replace view v_u_table as
  select ch_billno, ch_tableno, ch_payno, int_person, vch_memo from cybr_u_table
  union all select ch_billno, ch_tableno, ch_payno, int_person, vch_memo from cybr_u_tmp_table;
create or replace view v_u_orderdish as
  select ch_billno, ch_tableno, ch_payno, int_id, int_flowid, ch_dishno, vch_spec, num_num, num_back, num_price, num_price_add, int_discount, ch_presentflag,
    ch_suitflag, ch_specialflag, ch_hungflag, ch_pageflag, ch_mcountflag, ch_dishflag, ch_faviurable, ch_allowanceflag, vch_operid from cybr_u_orderdish
  union all select ch_billno, ch_tableno, ch_payno, int_id, int_flowid, ch_dishno, vch_spec, num_num, num_back, num_price, num_price_add, int_discount, ch_presentflag,
    ch_suitflag, ch_specialflag, ch_hungflag, ch_pageflag, ch_mcountflag, ch_dishflag, ch_faviurable, ch_allowanceflag, vch_operid from cybr_u_tmp_orderdish;
