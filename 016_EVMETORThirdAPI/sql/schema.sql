-- 门店库（PostgreSQL）中第三方API用到的表，只含其 SQL 与实体用到的列
create table if not exists cybr_bt_dish_type (ch_typeno varchar(10) primary key, vch_typename varchar(40), ch_dzqflag char(1));
create table if not exists cybr_bt_dish (ch_dishno varchar(20) primary key, vch_dishname varchar(60), vch_spec varchar(20), ch_typeno varchar(10), ch_seriesno varchar(10),
  num_price1 numeric(13,2) default 0, num_m_price1 numeric(13,2), num_outprice numeric(13,2), ch_discount char(1), ch_curflag char(1), ch_suitflag char(1), ch_stopflag char(1));
create table if not exists cybr_bt_dish_spec (ch_dishno varchar(20), vch_spec varchar(20), num_price1 numeric(13,2), num_m_price1 numeric(13,2), int_material_rate int, num_outprice numeric(13,2));
create table if not exists t_hq_dish_download (ch_branchno varchar(10), ch_dishno varchar(20), vch_spec varchar(20));
create table if not exists cybr_u_dish_warn (ch_dishno varchar(20), vch_spec varchar(20), num_warn numeric(13,2), num_sale numeric(13,2), num_awoke numeric(13,2),
  vch_operid varchar(10), dt_operdate timestamp, dt_end timestamp, vch_memo varchar(100), ch_state char(1));
create table if not exists cybr_bt_table_type (ch_typeno varchar(10) primary key, minimum_consumption numeric(13,2));
create table if not exists cybr_bt_table (ch_tableno varchar(10) primary key, ch_temp char(1), int_id int, vch_tablename varchar(40), ch_typeno varchar(10), ch_areano varchar(10),
  int_person int, ch_billno varchar(20), ch_lockflag char(1), ch_state char(1), dt_opertime timestamp, ch_kind char(1), ch_wayno varchar(10), ch_lockman varchar(10));
create table if not exists cybr_bt_way (ch_wayno varchar(10), vch_wayname varchar(40));
create table if not exists cybr_bt_bustype (ch_bustype varchar(2), vch_name varchar(20), dt_begin timestamp);
create table if not exists cybr_bt_paymode (ch_paymodeno varchar(4), vch_paymode varchar(40));
create table if not exists cybr_u_tmp_master (ch_billno varchar(20), ch_business char(1), ch_busmode char(1), ch_bustype varchar(2), vch_operid varchar(10), dt_operdate timestamp,
  ch_state char(1), ch_workno varchar(10), int_flowno int, ch_main_tableno varchar(10));
create table if not exists cybr_u_tmp_table (ch_billno varchar(20), ch_tableno varchar(10), ch_wayno varchar(10), int_person int, vch_memo varchar(100), vch_billno_memo varchar(100),
  int_print int, num_cost numeric(13,2), num_deposit numeric(13,2), ch_upflag char(1), vch_operid varchar(10), dt_operdate timestamp, ch_state char(1), vch_waiter varchar(10), ch_workno varchar(10));
create table if not exists cybr_u_tmp_orderdish (ch_billno varchar(20), ch_tableno varchar(10), int_id int, ch_dishno varchar(20), vch_spec varchar(20), num_num numeric(13,2), num_back numeric(13,2),
  num_price numeric(13,2), num_price_org numeric(13,2), num_price_add numeric(13,2), int_discount int, ch_presentflag char(1), ch_suitflag char(1), ch_specialflag char(1), vch_operid varchar(10), dt_operdate timestamp);
create table if not exists cybr_u_tmp_orderdish_memo (ch_billno varchar(20), ch_tableno varchar(10), int_id int, ch_no varchar(10), num_num numeric(13,2), num_back numeric(13,2),
  num_price_add numeric(13,2), vch_print_memo varchar(60));
create table if not exists cybr_u_master (ch_billno varchar(20));
create table if not exists cybr_u_table (ch_payno varchar(20), ch_tableno varchar(10), int_person int);
create table if not exists cybr_u_orderdish (ch_billno varchar(20), ch_tableno varchar(10), ch_payno varchar(20), int_id int, ch_dishno varchar(20), vch_spec varchar(20), num_num numeric(13,2),
  num_back numeric(13,2), num_price numeric(13,2), num_price_add numeric(13,2), int_discount int, ch_presentflag char(1), vch_operid varchar(10), dt_operdate timestamp);
create table if not exists cybr_u_checkout_master (ch_payno varchar(20), ch_billno varchar(20), ch_state char(1), ch_tableno varchar(10), vch_posno varchar(10), vch_operid varchar(10),
  dt_operdate timestamp, num_cost numeric(13,2));
create table if not exists cybr_u_checkout_detail (ch_payno varchar(20), int_flowid int, uuid uuid, ch_paymodeno varchar(4), num_realamount numeric(13,2), num_received numeric(13,2),
  vch_operid varchar(10), dt_operdate timestamp);
create table if not exists t_wct3_must_dish (ch_branchno varchar(10), ch_dishno varchar(20), vch_spec varchar(20));
