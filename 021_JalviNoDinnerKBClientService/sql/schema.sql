-- 门店库（SQL Server）中口碑助手自己的表，只含 BasicDataService、SyncService 与 KBConfig 用到的列
create table kb_helper_cfg (AliUserId varchar(32) primary key, UserName nvarchar(50), Pass nvarchar(50));
create table kb_sync_map (map_type varchar(20), local_no nvarchar(64), local_sub nvarchar(64), kb_id varchar(64), primary key (map_type, local_no, local_sub));
create table kb_order (order_id varchar(64) primary key, order_content nvarchar(max), order_state varchar(20), take_no varchar(20), oper_date datetime);
