/*
 * Builds lists of SQL Server batch texts that install the stored procedures a screen display reads
 * from. The overload without arguments returns a fixed list: first a guarded insert of a
 * system_type parameter row, then a drop-if-exists batch and a create batch for each procedure.
 * The overload taking a path reads a script file and cuts it into batches at GO lines. CREATE PROC
 * has to open its own batch, so each drop and create are separate strings with the drop first, and
 * a caller has to run the elements one at a time, in list order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JALVINO.Screen.Install
{
    /// <summary>
    /// 鑫思客企智能数据库存储过程脚本
    /// </summary>
    public class XSKProcScript
    {
        /// <summary>
        /// SQLSERVER用户3.0 库存储过程
        /// </summary>
        public static List<string> InitProcScript()
        {
            // Elements are appended in the order they have to run. The system_type insert is
            // wrapped in IF NOT EXISTS, and every drop batch first checks sysobjects for a type
            // 'P' object of that name. Because of both guards, running the whole list again on a
            // database that already has these objects adds no second parameter row and replaces
            // each procedure instead of failing on an existing name. Each drop string has to stay
            // directly before its matching create string.
            List<string> lstScript = new List<string>();


            //用户3 系统参数  
            lstScript.Add(@" IF NOT EXISTS (select 1 from [t_screen_parameter] where [vch_parameter] = 'system_type') BEGIN 
                        INSERT INTO [t_screen_parameter]
                           ([vch_parameter]
                           ,[vch_value]
                           ,[vch_explain])
                     VALUES
                           ('system_type'
                           ,'xsk3'
                           ,'产品类型')
                        END");

            //投屏广告图片信息
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_advertising' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_advertising] ");

            // Creates the branch advertising lookup. It returns only the FilePath column of
            // t_screen_advertising_info rows whose BranchNo equals @branchno, with the highest
            // FlowId first. A branch code with no rows gives an empty result set, not an error, so
            // a caller has to handle zero rows.
            lstScript.Add(@"create proc [dbo].[sp_screen_branch_advertising]
                            @branchno nvarchar(4)
                            as
                            begin  
                              select FilePath from t_screen_advertising_info where BranchNo = @branchno order by FlowId desc;
                            end");

            //门店菜品销售
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_dish_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_dish_sales] ");

            //改用销售小票的菜品编码和菜品规格去聚合，能看到口味等情况
            //历史数据库没有菜品规格，只能用菜品编码聚合
            lstScript.Add(@"create proc [dbo].[sp_screen_branch_dish_sales]
                            @branchno nvarchar(4), --门店编码
                            @topcount int --数量
                            as
                            begin
                              declare @daycount int --日期间隔
                              declare @dtbegin datetime--开始时间
                              declare @dtend datetime--结束时间
                              set @daycount = 1  
                              select @dtbegin = max(dt_begin),@dtend = min(dt_end) from (
                              select top(@daycount) * from cyhq_u_day_sumup where ch_branchno = @branchno order by dt_operdate desc) tb;
  
                              select ROW_NUMBER()  OVER(ORDER BY num desc,amount desc) RowIndex, * from (                       
                              SELECT top(@topcount) a.ch_dishno,
                                                c.vch_dishname,
                                                ISNULL(SUM(a.num_num-a.num_back),0) as num,
                                                ISNULL(SUM(((CASE a.ch_presentflag
                                                                    WHEN 'Y' THEN 0
                                                                    ELSE (a.num_num-a.num_back)
                                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                                    FROM  cyhq_u_orderdish a INNER JOIN  cyhq_u_checkout_master b ON a.ch_payno=b.ch_payno AND a.ch_branchno=b.ch_branchno
		                                                INNER JOIN v_bt_AllDishes c ON a.ch_dishno=c.ch_dishno AND isnull(a.vch_spec,'') = isnull(c.vch_spec,'')
		                                                LEFT JOIN t_screen_dish_out d ON c.ch_dishno=d.ch_dishno AND isnull(c.vch_spec,'') = isnull(d.vch_spec,'')
                                                        WHERE  b.ch_state='Y'
                                                                AND b.dt_operdate BETWEEN @dtbegin AND @dtend               
                                                                AND b.ch_branchno = @branchno
                                                                --AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
                                                                AND d.ch_dishno IS NULL AND (a.num_price > 0 or a.num_price_add > 0)
                                                    GROUP BY a.ch_dishno,c.vch_dishname order by num desc,amount desc) tb;                     
                            end");

            //门店菜品特价
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_dish_special' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_dish_special] ");

            // Creates the branch special-price list. Dishes are matched to cyhq_bt_dish_special on
            // code and spec, with a null spec on either side read as '' so dishes without a spec
            // still match. The LEFT JOIN to t_screen_dish_out plus o.ch_dishno IS NULL keeps only
            // dishes that are not excluded from the screen. Although the branch table is LEFT
            // joined, the WHERE test on b.ch_branchno drops rows with no link, so only specials
            // tied to @branchno remain. num_s_price is the special price and num_price the dish's
            // own price. The inner query keeps the @topcount rows ending soonest, and RowIndex
            // then renumbers them by dish code.
            lstScript.Add(@"create proc [dbo].[sp_screen_branch_dish_special]
                            @branchno nvarchar(4), --门店编码
                            @topcount int --数量
                            as
                            begin
                              select ROW_NUMBER()  OVER(ORDER BY ch_dishno) RowIndex, * from (   
                              select top(@topcount) d.ch_dishno,d.vch_dishname,d.vch_spec,p.num_price1 as num_s_price,d.num_price1 as num_price
                                                 from v_bt_dish d LEFT JOIN t_screen_dish_out o ON d.ch_dishno=o.ch_dishno AND ISNULL(d.vch_spec,'') = ISNULL(o.vch_spec,'')
                                             inner join cyhq_bt_dish_special p on [p].[ch_dishno] = [d].[ch_dishno]  
                                             AND ISNULL([d].[vch_spec],'') = ISNULL([p].[vch_spec],'') 
                                            LEFT join [cyhq_bt_dish_special_branch] [b] ON [b].[int_flowid] = [p].[int_flowID]
                                            WHERE ([b].[ch_branchno] = @branchno) AND ([p].[ch_state] = 'N') 
                                            AND [p].[dt_end] >= getdate() 
                                            AND [p].[IsMemberDay] = 'N' AND [p].[MemberBirthday] = 'N' AND [p].[ch_m_typeno] = '' AND o.ch_dishno IS NULL
                                                ORDER BY p.dt_end) tb;  
                        end");

            //获取门店
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_info' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_info] ");
            // Creates the branch picker source: every row of t_hq_branch_info becomes a Value/Text
            // pair, with leading and trailing spaces trimmed from both the code and the company
            // name. There is no filter and no ORDER BY, so row order is whatever the server
            // returns.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_branch_info]
                        as
                        begin  
                        select ltrim(rtrim(ch_branchno)) as Value,ltrim(rtrim(vch_company)) as Text from t_hq_branch_info
                        end");

            //门店信息
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_name' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_name] ");

            // Creates the single-branch name lookup: it returns vch_company for the branch whose
            // code equals @branchno. An unknown code yields zero rows, and duplicate codes in
            // t_hq_branch_info would yield several rows.
            lstScript.Add(@"create proc [dbo].[sp_screen_branch_name]
                            @branchno nvarchar(4)
                            as
                            begin
                              select vch_company from t_hq_branch_info where ch_branchno = @branchno;
                            end");

            // The procedure created after this drop ranks regions by sales since the latest
            // day-end. @maxDayaSumUp is the newest dt_date over all branches, written as
            // yyyy-mm-dd by style 23. The window runs from that date's dt_end up to now; if
            // several rows share that date, the assignment takes one of them with no ORDER BY
            // choosing which. The screen_area parameter picks grouping by area ('area') or by area
            // type ('type'); any other value returns no result set. Amount is num_cost minus
            // num_discount, num_present and num_pay_discount on ch_state 'Y' checkouts, e.g.
            // 200-20-10-5 = 165.
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_area_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_area_sales] ");
            //区域销售排行
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_area_sales]
                         @topcount int
                        as
                        begin

                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间
  
                          declare @beginDayaSumUp nvarchar(10)--最大日结日
                          declare @maxDayaSumUp nvarchar(10)--最大日结日
                          --获取最大的日结日为查询结束时间
                          select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                          --select @maxDayaSumUp
    
                          --1.查询当日销售排行
                          --select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                          --select @dtbegin,@dtend  
  
                          --1.查询当日销售排行 查询开始时间 获取最大营业日的 结束时间作为开始时间。
                          select @dtbegin=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                          --select @dtbegin,@dtend  
                          set @dtend = getdate(); 
  
                          declare @type nvarchar(10)
                            select @type=vch_value from t_screen_parameter where vch_parameter = 'screen_area'
                            if(@type = 'area')
                            begin
                              select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (    
		                        SELECT top(@topcount) d.ch_areano as areano,
			                        d.vch_areaname as areaname,
			                        ISNULL(SUM(b.num_cost-b.num_discount-b.num_present-b.num_pay_discount),0.00) as amount
				                        FROM  cyhq_u_checkout_master b,
							                        t_hq_branch_info c,
							                        t_hq_branch_area d
					                        WHERE  b.ch_branchno=c.ch_branchno
							                        AND b.ch_state='Y'
							                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend
							                        and c.ch_areano = d.ch_areano
					                        GROUP BY d.ch_areano,d.vch_areaname ORDER BY amount desc) tb
                            end
                            else if(@type = 'type')
                            begin		
                              select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (   
		                        SELECT top(@topcount) d.ch_area_typeno as areano,
			                        d.vch_area_typename as areaname,
			                        ISNULL(SUM(b.num_cost-b.num_discount-b.num_present-b.num_pay_discount),0.00) as amount
				                        FROM  cyhq_u_checkout_master b,
							                        t_hq_branch_info c,
							                        t_hq_branch_area_type d
					                        WHERE  b.ch_branchno=c.ch_branchno
							                        AND b.ch_state='Y'
							                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend
							                        and c.ch_area_typeno = d.ch_area_typeno
				                        GROUP BY d.ch_area_typeno,d.vch_area_typename ORDER BY amount desc)tb
                            end
                        end");

            //门店销售排行
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_branch_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_branch_sales] ");

            // Creates the branch sales ranking. @type 0 uses the full dt_begin to dt_end span of
            // the latest day-end date. @type 1 runs from that date's dt_end up to the current
            // time. Any other @type leaves both bounds null, so BETWEEN matches no row and the
            // procedure returns an empty set. Checkouts are summed per branch code with the same
            // net amount formula as the area ranking. vch_company goes through max() only because
            // it is not in the GROUP BY. The @topcount largest totals are then numbered 1, 2, 3…
            // by amount descending.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_branch_sales]
                         @topcount int,
                         @type int
                        as
                        begin

                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间
  
                          declare @beginDayaSumUp nvarchar(10)--最大日结日
                          declare @maxDayaSumUp nvarchar(10)--最大日结日
                          --获取最大的日结日为查询结束时间
                          select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                          --select @maxDayaSumUp
    
                          --1.查询当日销售排行
                          if (@type = 0) --最后一个日结日
                          begin
	                        select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp	
                          end
                          else if(@type = 1)--当日
                          begin    
                            select @dtbegin=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                            set @dtend = getdate();
                          end
                          --select @dtbegin,@dtend  
  
 
                          select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (                  
                          SELECT top(@topcount) c.ch_branchno,
		                        max(c.vch_company) as vch_company,
		                        ISNULL(SUM(b.num_cost-b.num_discount-b.num_present-b.num_pay_discount),0.00) as amount
			                        FROM  cyhq_u_checkout_master b,
					                        t_hq_branch_info c
			                        WHERE  b.ch_branchno=c.ch_branchno
					                        AND b.ch_state='Y'
					                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend
			                        GROUP BY c.ch_branchno order by amount desc) tb;  
                        end");

            //菜品销售排行
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_dish_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_dish_sales] ");

            //改用销售小票的菜品编码和菜品规格去聚合，能看到口味等情况
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_dish_sales]
                             @topcount int
                            as
                            begin

                              declare @dtbegin datetime--开始时间
                              declare @dtend datetime--结束时间

                              declare @beginDayaSumUp nvarchar(10)--最大日结日
                              declare @maxDayaSumUp nvarchar(10)--最大日结日
                              --获取最大的日结日为查询结束时间
                              select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                              --select @maxDayaSumUp

                              --1.查询当日销售排行
                              select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                              --select @dtbegin,@dtend  

                              select * into #tbday from (
                              select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (                  
                              SELECT top(@topcount) a.ch_dishno,
                                            c.vch_dishname,
                                            ISNULL(SUM(((CASE a.ch_presentflag
		                                                    WHEN 'Y' THEN 0
		                                                    ELSE (a.num_num-a.num_back)
		                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                                FROM  cyhq_u_orderdish a INNER JOIN cyhq_u_checkout_master b ON  a.ch_payno=b.ch_payno AND a.ch_branchno=b.ch_branchno  INNER JOIN v_bt_AllDishes c ON a.ch_dishno=c.ch_dishno AND isnull(a.vch_spec,'') = isnull(c.vch_spec,'')
                                                LEFT JOIN t_screen_dish_out d ON c.ch_dishno=d.ch_dishno AND ISNULL(c.vch_spec,'') = ISNULL(d.vch_spec,'')
                                                WHERE 
			                        b.ch_state='Y'
			                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend        
			                        --AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
			                        AND d.ch_dishno IS NULL
                                                GROUP BY a.ch_dishno,c.vch_dishname order by amount desc) tb) tb;



                              --2.查询当月销售排行
                              SELECT @beginDayaSumUp = CONVERT(char(8),@maxDayaSumUp,120)+'01'
                              select @dtbegin=min(dt_begin),@dtend=max(dt_end) from cyhq_u_day_sumup where dt_date between @beginDayaSumUp and @maxDayaSumUp
                              --select @dtbegin,@dtend  
                              select * into #tbmonth from (               
                              SELECT a.ch_dishno,
                                                ISNULL(SUM(((CASE a.ch_presentflag
                                                                    WHEN 'Y' THEN 0
                                                                    ELSE (a.num_num-a.num_back)
                                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                                    FROM  cyhq_u_orderdish a INNER JOIN cyhq_u_checkout_master b ON  a.ch_payno=b.ch_payno AND a.ch_branchno=b.ch_branchno  INNER JOIN v_bt_AllDishes c ON a.ch_dishno=c.ch_dishno AND isnull(a.vch_spec,'') = isnull(c.vch_spec,'')
                                                LEFT JOIN t_screen_dish_out d ON c.ch_dishno=d.ch_dishno AND isnull(c.vch_spec,'') = isnull(d.vch_spec,'')
                                                WHERE 
			                        b.ch_state='Y'
			                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend        
			                        --AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
			                        AND d.ch_dishno IS NULL
                                                            and a.ch_dishno in (select ch_dishno from #tbday)
                                                    GROUP BY a.ch_dishno) tb;

                              --3.查询当季销售排行
                              SELECT @beginDayaSumUp = CONVERT(char(10),DATEADD(qq, DATEDIFF(qq, 0, @maxDayaSumUp), 0) ,23)
                              select @dtbegin=min(dt_begin),@dtend=max(dt_end) from cyhq_u_day_sumup where dt_date between @beginDayaSumUp and @maxDayaSumUp
                              --select @dtbegin,@dtend  

                              select * into #tbquarter from (              
                              SELECT a.ch_dishno,
                                                ISNULL(SUM(((CASE a.ch_presentflag
                                                                    WHEN 'Y' THEN 0
                                                                    ELSE (a.num_num-a.num_back)
                                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                                    FROM  cyhq_u_orderdish a INNER JOIN cyhq_u_checkout_master b ON  a.ch_payno=b.ch_payno AND a.ch_branchno=b.ch_branchno  INNER JOIN v_bt_AllDishes c ON a.ch_dishno=c.ch_dishno AND isnull(a.vch_spec,'') = isnull(c.vch_spec,'')
                                                LEFT JOIN t_screen_dish_out d ON c.ch_dishno=d.ch_dishno AND isnull(c.vch_spec,'') = isnull(d.vch_spec,'')
                                                WHERE 
			                        b.ch_state='Y'
			                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend        
			                        --AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
			                        AND d.ch_dishno IS NULL
                                                            and a.ch_dishno in (select ch_dishno from #tbday)
                                                    GROUP BY a.ch_dishno) tb;

                              --4.查询当年销售排行
                              SELECT @beginDayaSumUp = CONVERT(char(5),@maxDayaSumUp,120)+'01-01'
                              select @dtbegin=min(dt_begin),@dtend=max(dt_end) from cyhq_u_day_sumup where dt_date between @beginDayaSumUp and @maxDayaSumUp
                              --select @dtbegin,@dtend  

                              select * into #tbyear from (                
                              SELECT a.ch_dishno,
                                                ISNULL(SUM(((CASE a.ch_presentflag
                                                                    WHEN 'Y' THEN 0
                                                                    ELSE (a.num_num-a.num_back)
                                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                                    FROM  cyhq_u_orderdish a INNER JOIN cyhq_u_checkout_master b ON  a.ch_payno=b.ch_payno AND a.ch_branchno=b.ch_branchno  INNER JOIN v_bt_AllDishes c ON a.ch_dishno=c.ch_dishno AND isnull(a.vch_spec,'') = isnull(c.vch_spec,'')
                                                LEFT JOIN t_screen_dish_out d ON c.ch_dishno=d.ch_dishno AND isnull(c.vch_spec,'') = isnull(d.vch_spec,'')
                                                WHERE 
			                        b.ch_state='Y'
			                        AND b.dt_operdate BETWEEN @dtbegin AND @dtend        
			                        --AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
			                        AND d.ch_dishno IS NULL
                                                            and a.ch_dishno in (select ch_dishno from #tbday)
                                                    GROUP BY a.ch_dishno) tb ;


                               select d.RowIndex as RowIndex,d.ch_dishno as ch_dishno,d.vch_dishname as vch_dishname,
                                        d.amount as amount_day,m.amount as amount_month,q.amount as amount_quarter,y.amount as amount_year
                               from #tbday d inner join #tbmonth m on d.ch_dishno = m.ch_dishno 
                                             inner join #tbquarter q on d.ch_dishno = q.ch_dishno 
                                             inner join #tbyear y on y.ch_dishno = q.ch_dishno 
                            end");

            //企业信息
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_name' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_name] ");
            // Creates the headquarters name lookup: it returns vch_company from every row of
            // cybr_sys_company, with no filter. A caller that needs one name reads the first row.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_name]
                        as
                        begin
                          select vch_company from cybr_sys_company;
                        end");

            //会员类型充值
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_recharge' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_recharge] ");
            // Creates the headquarters deposit ranking. The window is the full dt_begin to dt_end
            // span of the newest day-end date. Deposits in t_hq_m_deposit with mode '1', '2' or
            // '5' are summed per branch code and company name, and ISNULL turns a null sum into
            // 0.00. Only the @topcount largest branch totals are kept, then numbered by amount
            // descending. Branches with no matching deposits do not appear, because the inner join
            // and the GROUP BY produce no row for them.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_recharge]
                         @topcount int
                        as
                        begin

                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间
  
                          declare @beginDayaSumUp nvarchar(10)--最大日结日
                          declare @maxDayaSumUp nvarchar(10)--最大日结日
                          --获取最大的日结日为查询结束时间
                          select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                          --select @maxDayaSumUp
    
                          --1.查询当日销售排行
                          select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                          --select @dtbegin,@dtend 
   
                          select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (  
	                        select top(@topcount) b.ch_branchno as branchno,b.vch_company as branchname,ISNULL(sum(a.num_deposit),0.00) as amount
		                        from t_hq_m_deposit a inner join t_hq_branch_info b on a.ch_branchno = b.ch_branchno
		                        where ch_deposit_mode in ('1','2','5') and ch_deposit_mode <> '4' and
		                        dt_operdate BETWEEN @dtbegin AND @dtend group by b.ch_branchno,b.vch_company 
		                        order by amount desc) tb
                        end");

            //今日数据统计
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_statistics' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_statistics] ");
            // Creates the headquarters figures table, one row per figure, in insert order through
            // the identity flowid. The three "today" rows (new members, distinct paid bills, net
            // sales) use the window from the newest day-end dt_end up to now. For the month row,
            // CONVERT(char(8), …, 120) keeps the year, month and two dashes of @maxDayaSumUp, and
            // appending '01' gives the first of that month. The start becomes the earliest
            // dt_begin from that day up to the newest day-end, while the end stays at now. Counts
            // carry format 0 and money rows format 2.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_statistics]
                            as
                            begin  
                              declare @dtbegin datetime--开始时间
                              declare @dtend datetime--结束时间

                              declare @beginDayaSumUp nvarchar(10)--最大日结日
                              declare @maxDayaSumUp nvarchar(10)--最大日结日
                              --获取最大的日结日为查询结束时间
                              select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                              --select @maxDayaSumUp
    
                              --1.查询当日销售排行
                              --select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                              --select @dtbegin,@dtend  
  
                              --1.查询当日销售排行 查询开始时间 获取最大营业日的 结束时间作为开始时间。
                              select @dtbegin=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                              --select @dtbegin,@dtend  
                              set @dtend = getdate(); 
  

                              CREATE TABLE #tb(
	                             flowid int identity(1,1),
	                             title nvarchar(20),	 
	                             value numeric(20, 2),
	                             color nvarchar(7),
	                             format int
                              )
  
                              insert into #tb 
                              select '今日新增会员数（人）' as title,count(0) as value,'#E46109' as color,0 as format
		                            from t_hq_m_member where dt_operdate between @dtbegin and @dtend 
  
  
                              insert into #tb 
                              select '今日销售笔数（笔）' as title,count(distinct ch_payno) as value,'#FFF014' as color,0 as format 
	                            from cyhq_u_checkout_master where ch_state='Y' AND dt_operdate between @dtbegin and @dtend
  
                              insert into #tb 
                              SELECT '今日销售额（元）' as title,ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as value,'#FFF014' as color,
						                            2 as format
					                            FROM  cyhq_u_checkout_master
					                            WHERE  ch_state='Y' and dt_operdate between @dtbegin and @dtend
  
                              SELECT @beginDayaSumUp = CONVERT(char(8),@maxDayaSumUp,120)+'01'
                              --select @dtbegin=min(dt_begin),@dtend=max(dt_end) from cyhq_u_day_sumup where dt_date between @beginDayaSumUp and @maxDayaSumUp
                              select @dtbegin=min(dt_begin) from cyhq_u_day_sumup where dt_date between @beginDayaSumUp and @maxDayaSumUp
  
                              insert into #tb 
                              SELECT '本月销售额（元）' as title,ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as value,'#C4C9E6' as color,
						                            2 as format
					                            FROM  cyhq_u_checkout_master
					                            WHERE  ch_state='Y' and dt_operdate between @dtbegin and @dtend

	                            select * from #tb order by flowid
	                            drop table #tb
  
                            end");

            //趋势图
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_trend_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_trend_sales] ");
            // Creates the headquarters sales trend by four-hour band since the latest day-end.
            // #tb1 holds the seven band labels, so the final LEFT JOIN returns each label even
            // when it has no sales, with amount 0.00. #tb2 first sums checkouts per exact
            // dt_operdate and then labels each total by the end of its band on the current
            // day-of-month. DATENAME returns text, which the comparison with an integer turns into
            // a number. For example, 80.00 taken at 13:25 today has hour 13, falls in 12–15 and
            // lands in '16:00'. Rows from another day-of-month get a null label and join no band.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_trend_sales]
                            as
                            begin

                              declare @dtbegin datetime--开始时间
                              declare @dtend datetime--结束时间
  
                              declare @beginDayaSumUp nvarchar(10)--最大日结日
                              declare @maxDayaSumUp nvarchar(10)--最大日结日
                              --获取最大的日结日为查询结束时间
                              select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                              --select @maxDayaSumUp
    
                              --1.查询当日销售排行 查询开始时间 获取最大营业日的 结束时间作为开始时间。
                              select @dtbegin=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                              --select @dtbegin,@dtend  
                              set @dtend = getdate(); 
  
                              declare @curday int
                              set @curday = Datename(day,GetDate())
  
                              select * into #tb1 from (select '00:00' as timestr
	                            union
	                            select '04:00'
	                            union
	                            select '08:00'
	                            union
	                            select '12:00'
	                            union
	                            select '16:00'
	                            union
	                            select '20:00'
	                            union
	                            select '24:00') tb
	
	                            select * into  #tb2 from ( select 
                            (case when Datename(hour,dt_operdate) < 0 and Datename(day,dt_operdate) != @curday then '00:00'
                                 when Datename(hour,dt_operdate) < 4 and Datename(hour,dt_operdate) >= 0 and Datename(day,dt_operdate) = @curday then '04:00'
                                 when Datename(hour,dt_operdate) < 8 and Datename(hour,dt_operdate) >= 4 and Datename(day,dt_operdate) = @curday then '08:00'
                                 when Datename(hour,dt_operdate) < 12 and Datename(hour,dt_operdate) >= 8 and Datename(day,dt_operdate) = @curday then '12:00'
                                 when Datename(hour,dt_operdate) < 16 and Datename(hour,dt_operdate) >= 12 and Datename(day,dt_operdate) = @curday then '16:00'
                                 when Datename(hour,dt_operdate) < 20 and Datename(hour,dt_operdate) >= 16 and Datename(day,dt_operdate) = @curday then '20:00'
                                 when Datename(hour,dt_operdate) < 24 and Datename(day,dt_operdate) = @curday then '24:00'
                            end) as timestr,
                            ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as amount
                            from  cyhq_u_checkout_master where ch_state='Y' AND dt_operdate BETWEEN @dtbegin AND @dtend group by dt_operdate) tb
                               --select * from #tb1;
                               --select * from #tb2;
                               select t1.timestr,isnull(sum(t2.amount),0.00) as amount from #tb1 t1 left join #tb2 t2 on t1.timestr = t2.timestr group by t1.timestr				
                                

                            end");

            //类型排行
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_headquarters_type_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_headquarters_type_sales] ");
            // Creates the headquarters category ranking over the full span of the newest day-end
            // date. The screen_type parameter chooses grouping by series ('series') or by type
            // ('type'); other values return nothing. Each order line adds (qty*price +
            // num_price_add + num_allowance) * int_discount/100, where qty is num_num-num_back, or
            // 0 for presented lines. For example, 3 ordered, 1 returned, price 20, add 5, discount
            // 90 gives (40+5)*0.9 = 40.5; the same line presented gives 4.5. Three fixed dish
            // codes are left out. Dishes join on code only, without spec.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_headquarters_type_sales]
                             @topcount int
                            as
                            begin

                              declare @dtbegin datetime--开始时间
                              declare @dtend datetime--结束时间
  
                              declare @beginDayaSumUp nvarchar(10)--最大日结日
                              declare @maxDayaSumUp nvarchar(10)--最大日结日
                              --获取最大的日结日为查询结束时间
                              select @maxDayaSumUp=Convert(nvarchar(10),max(dt_date),23) from cyhq_u_day_sumup
                              --select @maxDayaSumUp
    
                              --1.查询当日销售排行
                              select @dtbegin=dt_begin,@dtend=dt_end from cyhq_u_day_sumup where dt_date = @maxDayaSumUp
                              --select @dtbegin,@dtend  
  
                              declare @type nvarchar(10)
                                select @type=vch_value from t_screen_parameter where vch_parameter = 'screen_type'
                                if(@type = 'series')
                                begin
                                  select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (    
		                            SELECT top(@topcount) d.ch_seriesno as typeno,
			                            d.vch_seriesname as typename,
			                            ISNULL(SUM(((CASE a.ch_presentflag
							                                    WHEN 'Y' THEN 0
							                                    ELSE (a.num_num-a.num_back)
							                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
					                            FROM  cyhq_u_orderdish a,
							                            cyhq_u_checkout_master b,
							                            v_bt_AllDishes c,
							                            cybr_bt_dish_series d
					                            WHERE  a.ch_payno=b.ch_payno
							                            AND a.ch_dishno=c.ch_dishno
							                            AND d.ch_seriesno=c.ch_seriesno
							                            AND b.ch_state='Y'
							                            AND b.dt_operdate BETWEEN @dtbegin AND @dtend
							                            AND a.ch_branchno=b.ch_branchno
							                            AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
					                            GROUP BY d.ch_seriesno,d.vch_seriesname ORDER BY amount desc) tb
                                end
                                else if(@type = 'type')
                                begin		
                                  select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (   
		                            SELECT top(@topcount) d.ch_typeno as typeno,
			                            d.vch_typename as typename,
			                            ISNULL(SUM(((CASE a.ch_presentflag
							                                    WHEN 'Y' THEN 0
							                                    ELSE (a.num_num-a.num_back)
							                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
				                            FROM  cyhq_u_orderdish a,
						                            cyhq_u_checkout_master b,
						                            v_bt_AllDishes c,
						                            cybr_bt_dish_type d
				                            WHERE  a.ch_payno=b.ch_payno
						                            AND a.ch_dishno=c.ch_dishno
						                            AND d.ch_typeno=c.ch_typeno
						                            AND b.ch_state='Y'
						                            AND b.dt_operdate BETWEEN @dtbegin AND @dtend
						                            AND a.ch_branchno=b.ch_branchno
						                            AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
				                            GROUP BY d.ch_typeno,d.vch_typename ORDER BY amount desc)tb
                                end
                            end");

            //投屏信息
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_info' and type = 'P')
	                                        drop proc [dbo].[sp_screen_info] ");
            // Creates the screen list query. The SQL text is assembled, but the values of
            // @searchkey and @screenno are passed to sp_executesql as parameters rather than
            // spliced into the text. The union adds a '0000' row named 总部, so screens with
            // BranchNo '0000' still join to a name. A non-empty key filters by a substring of
            // ScreenNo or ScreenName. A non-empty @screenno narrows the list to that screen and
            // appends a second SELECT, so the caller then gets two result sets: the screen, then
            // its advertising rows with the highest FlowId first.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_info]
                         @searchkey nvarchar(50) = null,
                         @screenno nvarchar(9) = null
                        as
                        begin  
	                        declare @sql nvarchar(4000)
	
	                        set @sql = 'select s.*,b.vch_company as BranchName
                                    from t_screen_info s inner join 
                                    (select ''0000'' as ch_branchno,''总部'' as vch_company
                                    union
                                    select ch_branchno,vch_company from t_hq_branch_info)
                                    b on s.BranchNo = b.ch_branchno where 1=1'
                            if (@searchkey is not null and @searchkey != '')
                            begin 
                              set @sql += ' and (s.ScreenNo like ''%''+@searchkey+''%'' or s.ScreenName like ''%''+@searchkey+''%'')';
                            end
	                        if (@screenno is not null and @screenno != '')	
	                        begin
	                         set @sql += ' and ScreenNo = @screenno;';
	                         set @sql += 'select * from t_screen_advertising_info where ScreenNo = @screenno order by FlowId desc;';
	                        end  
	                        exec sp_executesql @sql, N'@searchkey nvarchar(50), @screenno nvarchar(9)', @searchkey, @screenno

                        end");

            //智能投屏识别码
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_register' and type = 'P')
	                                        drop proc [dbo].[sp_screen_register] ");
            // Creates the registration lookup. It reads ScreenRegisterKey and ScreenRegisterValue
            // from cybr_sys_parameter into variables, and the final SELECT has no FROM, so it
            // always returns exactly one row. ISNULL turns a missing parameter into '', so callers
            // receive an empty string instead of a null. If a parameter name has several rows, the
            // variable keeps a value from one of them.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_register]
                        as
                        begin  
	                        declare @RegisterKey nvarchar(60)--智能投屏ID
	                        declare @RegisterCode nvarchar(60)--智能投屏识别码

	                        select @RegisterKey = vch_value from cybr_sys_parameter where vch_parameter = 'ScreenRegisterKey';
	                        select @RegisterCode = vch_value from cybr_sys_parameter where vch_parameter = 'ScreenRegisterValue'
	
	                        select  ISNULL(@RegisterKey,'') as RegisterKey,ISNULL(@RegisterCode,'') as RegisterCode
                        end");

            //系统登录
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_login' and type = 'P')
	                                        drop proc [dbo].[sp_screen_login] ");
            // Creates the login check, which returns one count. Operator '0000' is matched against
            // the system_pass row of cybr_sys_parameter. Every other operator id is matched on
            // vch_operID and vch_password in cybr_sys_operator. A result of 0 means no row
            // matched; both comparisons test the password value exactly as stored.
            lstScript.Add(@"create proc [dbo].[sp_screen_login]
                            @operid nvarchar(4), --登录账号
                            @password nvarchar(20) --密码
                            as
                            begin
	                            IF(@operid = '0000')
		                            BEGIN
			                            SELECT COUNT(1) FROM dbo.cybr_sys_parameter WHERE vch_parameter = 'system_pass' AND vch_value = @password 
		                            END
	                            ELSE
		                            BEGIN
			                            SELECT COUNT(1) FROM dbo.cybr_sys_operator WHERE vch_operID = @operid AND vch_password = @password 
		                            END		
                            end");

            //品项查询
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_dish' and type = 'P')
	                                        drop proc [dbo].[sp_screen_dish] ");
            // Creates the dish picker. @type 0 returns one page of dishes not in t_screen_dish_out
            // and then a second result set with their total count. The optional series and type
            // filters are added to both statements, so the count matches the filtered list. Pages
            // number rows by dish code, then keep rows above pageSize*(pageIndex-1): pageSize 20,
            // pageIndex 3 skips 40 rows and returns rows 41–60. Both paging values are
            // concatenated into the text, so @type 0 needs them supplied. Any other @type lists
            // every excluded dish, with no paging, and shows a null spec as ''.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_dish]
                         @type INT, --0：查询所有未排除的品项；1：查询所有已排除的品项
                         @seriesNo NVARCHAR(2)=null,--大类编码
                         @typeNo NVARCHAR(4)=null,--小1类编码
                         @pageIndex INT=null, --页码
                         @pageSize INT=null
                        as
                        begin  
                            declare @sql nvarchar(4000)
                            declare @sqlCount nvarchar(4000)
	                        IF (@type = 0)
	                        BEGIN
		                        set @sql = 'select top '+ cast(@pageSize as NVARCHAR) +' * from( select row_number() over(order by d.ch_dishno) as rows,d.ch_dishno,d.vch_dishname,d.vch_spec FROM v_bt_AllDishes d LEFT JOIN t_screen_dish_out o ON d.ch_dishno = o.ch_dishno AND isnull(d.vch_spec,'''') = isnull(o.vch_spec,'''') WHERE o.ch_dishno  IS  NULL '
		                        SET @sqlCount = 'select COUNT(1) from v_bt_AllDishes d LEFT JOIN t_screen_dish_out o ON d.ch_dishno = o.ch_dishno AND isnull(d.vch_spec,'''') = isnull(o.vch_spec,'''') WHERE o.ch_dishno  IS  NULL '	
		                        IF (@seriesNo !=  '' AND @seriesNo IS NOT  NULL)
		                        BEGIN
			                        SET @sql += ' and d.ch_seriesno = @seriesNo'
			                        SET @sqlCount += ' and d.ch_seriesno = @seriesNo'
		                        END
		                        IF (@typeNo != '' AND @typeNo IS NOT  NULL)	
		                        BEGIN
			                        SET @sql += ' and d.ch_typeno = @typeNo'
			                        SET @sqlCount += ' and d.ch_typeno = @typeNo'
		                        END
		                        set @sql += ') as t where rows > ('+cast(@pageSize as NVARCHAR)+'*('+cast(@pageIndex as NVARCHAR)+'-1));'
		                        set @sql = @sql + @sqlCount
		                        EXEC sp_executesql @sql, N'@seriesNo NVARCHAR(2), @typeNo NVARCHAR(4)', @seriesNo, @typeNo;	
	                        END
	                        ELSE
	                        BEGIN
		                        SELECT d.ch_dishno,d.vch_dishname,isnull(d.vch_spec,'') as vch_spec FROM dbo.v_bt_AllDishes d LEFT JOIN t_screen_dish_out o ON d.ch_dishno = o.ch_dishno AND isnull(d.vch_spec,'') = isnull(o.vch_spec,'') WHERE o.ch_dishno  IS NOT NULL 
	                        END	

                        end");

            //获取菜品大类
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_dish_series' and type = 'P')
	                                        drop proc [dbo].[sp_screen_dish_series] ");
            // Creates the series list used as picker data: every row of cybr_bt_dish_series as a
            // VALUE/Text pair of series code and name, with no filter or ordering.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_dish_series]
                            as
                            begin  
	                            SELECT ch_seriesno AS VALUE,vch_seriesname AS Text FROM cybr_bt_dish_series
                            END");

            //获取菜品小1类
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_dish_type' and type = 'P')
	                                        drop proc [dbo].[sp_screen_dish_type] ");
            // Creates the type list for one series. It returns VALUE/Text pairs from
            // cybr_bt_dish_type where ch_seriesno equals @seriesno. This lets the type choice in
            // the dish picker follow the chosen series; an unknown series code yields zero rows.
            lstScript.Add(@"CREATE proc [dbo].[sp_screen_dish_type]
                         @seriesno nvarchar(2)
                        as
                        begin  
	                        SELECT ch_typeno AS VALUE,vch_typename AS Text FROM  cybr_bt_dish_type WHERE ch_seriesno = @seriesno
                        end");

            //门店当日特价菜品销售
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_dish_special_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_dish_special_sales] ");
            // Creates the branch ranking of special-price dishes sold since this branch's last
            // day-end. The start is the largest dt_end among the branch's day-end rows; if it has
            // none, the start is null and nothing matches. Order lines are read directly and are
            // not joined to checkouts, so no check on settled state applies. Only dishes with a
            // live special linked to @branchno pass, using the same special filters as the special
            // list. Quantity and amount are summed per dish code and spec, and the @topcount rows
            // with the highest quantity are numbered. sellout is always ''.
            lstScript.Add(@"--门店当日特价菜品销售
                        CREATE proc [dbo].[sp_screen_branch_dish_special_sales]
                         @branchno NVARCHAR(4),
                         @topcount int
                        as
                        begin

                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间
  
                          --获取最大的日结结束时间为查询开始时间
                          select @dtbegin = MAX(dt_end) from cyhq_u_day_sumup where ch_branchno = @branchno
                          --结束时间为当前时间
                          set @dtend = getdate(); 

                            select ROW_NUMBER()  OVER(ORDER BY num desc) RowIndex, * from (  
                        SELECT top(@topcount) o.ch_dishno,MAX(d.vch_dishname) AS vch_dishname,o.vch_spec,'' AS sellout,
                         ISNULL(SUM(o.num_num-o.num_back),0) as num,
                        ISNULL(SUM(((CASE o.ch_presentflag
                                            WHEN 'Y' THEN 0
                                            ELSE (o.num_num-o.num_back)
                                            END)*o.num_price+o.num_price_add+o.num_allowance)*o.int_discount*0.01),0) as amount
                         FROM dbo.cyhq_u_orderdish o INNER JOIN v_bt_dish d ON d.ch_dishno = o.ch_dishno AND ISNULL(d.vch_spec,'') = ISNULL(o.vch_spec,'')
                        LEFT JOIN t_screen_dish_out do ON do.ch_dishno=o.ch_dishno AND ISNULL(do.vch_spec,'') = ISNULL(o.vch_spec,'')
                        inner join cyhq_bt_dish_special p on [p].[ch_dishno] = [d].[ch_dishno]  AND ISNULL([d].[vch_spec],'') = ISNULL([p].[vch_spec],'') LEFT join [cyhq_bt_dish_special_branch] [b] ON [b].[int_flowid] = [p].[int_flowID]
                         WHERE ([b].[ch_branchno] = @branchno) AND o.ch_branchno = @branchno AND o.dt_operdate BETWEEN @dtbegin AND @dtend  AND ([p].[ch_state] = 'N') 
                            AND [p].[dt_end] >= getdate() 
                            AND [p].[IsMemberDay] = 'N' AND [p].[MemberBirthday] = 'N' AND [p].[ch_m_typeno] = '' AND do.ch_dishno IS NULL 
                        GROUP BY o.ch_dishno,o.vch_spec ORDER BY num desc) tb
                        END");

            //门店类型销售
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_type_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_type_sales] ");
            // Creates the branch category ranking. Unlike the headquarters version, the window is
            // the dt_begin to dt_end span of this branch's own newest day-end row, picked by TOP 1
            // and ORDER BY dt_date DESC. Dishes come from cybr_bt_dish rather than the all-dishes
            // view, and order lines are limited to @branchno. screen_type still chooses 'series'
            // or 'type' grouping, and the line amount formula, the three left-out dish codes and
            // the top-N numbering match the headquarters procedure.
            lstScript.Add(@"--本店类型销售
                        create proc [dbo].[sp_screen_branch_type_sales]
                         @branchno nvarchar(4), --门店编码
                         @topcount int
                        as
                        begin    
                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间   
                          select TOP 1 @dtbegin = dt_begin,@dtend =dt_end from cyhq_u_day_sumup where ch_branchno = @branchno ORDER BY dt_date DESC 
                          --SELECT @dtbegin,@dtend
  
                          declare @type nvarchar(10)
                            select @type=vch_value from t_screen_parameter where vch_parameter = 'screen_type'
                            if(@type = 'series')
                            begin
                              select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (    
                                SELECT top(@topcount) d.ch_seriesno as typeno,
                                        d.vch_seriesname as typename,
                                        ISNULL(SUM(((CASE a.ch_presentflag
		                                                    WHEN 'Y' THEN 0
		                                                    ELSE (a.num_num-a.num_back)
		                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                            FROM  cyhq_u_orderdish a,
                                                    cyhq_u_checkout_master b,
                                                    cybr_bt_dish c,
                                                    cybr_bt_dish_series d
                                            WHERE  a.ch_payno=b.ch_payno
                                                    AND a.ch_dishno=c.ch_dishno
                                                    AND d.ch_seriesno=c.ch_seriesno
                                                    AND b.ch_state='Y'
                                                    AND b.dt_operdate BETWEEN @dtbegin AND @dtend
                                                    AND a.ch_branchno=b.ch_branchno AND a.ch_branchno = @branchno
                                                    AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
                                            GROUP BY d.ch_seriesno,d.vch_seriesname ORDER BY amount desc) tb
                            end
                            else if(@type = 'type')
                            begin		
                              select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (   
                                SELECT top(@topcount) d.ch_typeno as typeno,
                                    d.vch_typename as typename,
                                    ISNULL(SUM(((CASE a.ch_presentflag
	                                                    WHEN 'Y' THEN 0
	                                                    ELSE (a.num_num-a.num_back)
	                                                    END)*a.num_price+a.num_price_add+a.num_allowance)*a.int_discount*0.01),0) as amount
                                        FROM  cyhq_u_orderdish a,
                                                cyhq_u_checkout_master b,
                                                cybr_bt_dish c,
                                                cybr_bt_dish_type d
                                        WHERE  a.ch_payno=b.ch_payno
                                                AND a.ch_dishno=c.ch_dishno
                                                AND d.ch_typeno=c.ch_typeno
                                                AND b.ch_state='Y'
                                                AND b.dt_operdate BETWEEN @dtbegin AND @dtend
                                                AND a.ch_branchno=b.ch_branchno AND a.ch_branchno = @branchno
                                                AND  a.ch_dishno not in ('DIS0000','DIS0001','DIS0002')
                                        GROUP BY d.ch_typeno,d.vch_typename ORDER BY amount desc)tb
                            end
                        end");

            //门店会员类型充值
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_recharge' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_recharge] ");
            // Creates the branch deposit ranking, grouped by member type rather than by branch.
            // Deposits are joined through t_hq_m_member to t_hq_m_member_type. The window is the
            // span of this branch's newest day-end row. Only deposits with ch_branchno equal to
            // @branchno and mode '1', '2' or '5' count. typename goes through MAX because only the
            // type code is grouped. Deposits whose member or member type has no matching row drop
            // out at the inner joins.
            lstScript.Add(@"--门店会员类型充值
                        create proc [dbo].[sp_screen_branch_recharge]
                         @branchno nvarchar(4), --门店编码
                         @topcount int
                        as
                        begin		
                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间   
                          select TOP 1 @dtbegin = dt_begin,@dtend =dt_end from cyhq_u_day_sumup where ch_branchno = @branchno ORDER BY dt_date DESC 
                          --SELECT @dtbegin,@dtend
	  
                           select ROW_NUMBER()  OVER(ORDER BY amount desc) RowIndex, * from (  
                                SELECT TOP(@topcount) t.ch_typeno as typeno,MAX(t.vch_typename) as typename,ISNULL(sum(d.num_deposit),0.00) as amount		FROM  t_hq_m_deposit d  INNER JOIN t_hq_m_member m ON d.vch_memberno = m.vch_memberno
                                INNER JOIN t_hq_m_member_type t ON m.ch_typeno = t.ch_typeno
                                where d.ch_deposit_mode in ('1','2','5') and d.ch_deposit_mode <> '4' and
                                        d.dt_operdate BETWEEN @dtbegin AND @dtend AND 
                                        d.ch_branchno = @branchno  group by t.ch_typeno  order by amount desc) tb
                        end");

            //门店当日销售趋势图
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_trend_sales' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_trend_sales] ");
            // Creates the branch version of the four-hour sales trend. The start is the dt_end of
            // this branch's newest day-end row by dt_date, the end is now, and checkouts are
            // limited to @branchno. If the branch has no day-end row, the start stays null,
            // BETWEEN matches nothing, and every band comes back as 0.00. Band labels and the
            // grouping by exact dt_operdate work as in the headquarters trend.
            lstScript.Add(@"--门店当日销售趋势图
                        CREATE proc [dbo].[sp_screen_branch_trend_sales]
                            @branchno nvarchar(4) --门店编码
                        as
                        begin

                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间
      
	                      select TOP 1 @dtbegin = dt_end from cyhq_u_day_sumup where ch_branchno = @branchno ORDER BY dt_date DESC 
                          set @dtend = getdate(); 

                          declare @curday int
                          set @curday = Datename(day,GetDate())

                          select * into #tb1 from (select '00:00' as timestr
                            union
                            select '04:00'
                            union
                            select '08:00'
                            union
                            select '12:00'
                            union
                            select '16:00'
                            union
                            select '20:00'
                            union
                            select '24:00') tb

                            select * into  #tb2 from ( select 
                        (case when Datename(hour,dt_operdate) < 0 and Datename(day,dt_operdate) != @curday then '00:00'
                             when Datename(hour,dt_operdate) < 4 and Datename(hour,dt_operdate) >= 0 and Datename(day,dt_operdate) = @curday then '04:00'
                             when Datename(hour,dt_operdate) < 8 and Datename(hour,dt_operdate) >= 4 and Datename(day,dt_operdate) = @curday then '08:00'
                             when Datename(hour,dt_operdate) < 12 and Datename(hour,dt_operdate) >= 8 and Datename(day,dt_operdate) = @curday then '12:00'
                             when Datename(hour,dt_operdate) < 16 and Datename(hour,dt_operdate) >= 12 and Datename(day,dt_operdate) = @curday then '16:00'
                             when Datename(hour,dt_operdate) < 20 and Datename(hour,dt_operdate) >= 16 and Datename(day,dt_operdate) = @curday then '20:00'
                             when Datename(hour,dt_operdate) < 24 and Datename(day,dt_operdate) = @curday then '24:00'
                        end) as timestr,
                        ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as amount
                        from  cyhq_u_checkout_master where ch_state='Y' AND ch_branchno = @branchno AND dt_operdate BETWEEN @dtbegin AND @dtend group by dt_operdate) tb
                           --select * from #tb1;
                           --select * from #tb2;
                           select t1.timestr,isnull(sum(t2.amount),0.00) as amount from #tb1 t1 left join #tb2 t2 on t1.timestr = t2.timestr group by t1.timestr
                        end");

            //门店信息
            lstScript.Add(@"if exists(select 1 from sysobjects where name ='sp_screen_branch_statistics' and type = 'P')
	                                        drop proc [dbo].[sp_screen_branch_statistics] ");
            // Store statistics screen. Rows come back in insert order through the identity flowid,
            // and every "today" figure uses the window from this store's latest day-end close up
            // to now. The average per bill and the average per person are computed from variables,
            // and a zero or null divisor yields 0 instead of a divide error. For example, an
            // amount of 1000 over 8 bills gives 125. The month figure takes the earliest dt_begin
            // among this store's day-end rows from the first of the latest day-end's month up to
            // that day-end. If the store has no day-end rows, @dtbegin becomes null, BETWEEN
            // matches nothing, and ISNULL turns the month total into 0.00.
            lstScript.Add(@"--门店信息
                        CREATE proc [dbo].[sp_screen_branch_statistics]
	                        @branchno nvarchar(4) --门店编码
                        as
                        begin  
	
                          declare @dtbegin datetime--开始时间
                          declare @dtend datetime--结束时间

                          select TOP 1 @dtbegin = dt_end from cyhq_u_day_sumup where ch_branchno = @branchno ORDER BY dt_date DESC 
                          set @dtend = getdate(); 
  
                          CREATE TABLE #tb(
                             flowid int identity(1,1),
                             title nvarchar(20),	 
                             value numeric(20, 2),
                             color nvarchar(7),
                             format int
                          )

                          insert into #tb 
                          select '今日新增会员数（人）' as title,count(0) as value,'#E46109' as color,0 as format
                                from t_hq_m_member where ch_send_branchno = @branchno and dt_operdate between @dtbegin and @dtend;


                          insert into #tb 
                          select '今日销售笔数（笔）' as title,count(distinct ch_payno) as value,'#FFF014' as color,0 as format 
                            from cyhq_u_checkout_master where ch_state='Y' AND ch_branchno = @branchno AND dt_operdate between @dtbegin and @dtend;

                          insert into #tb 
                          SELECT '今日销售额（元）' as title,ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as value,'#FFF014' as color,
		                                                    2 as format
                                            FROM  cyhq_u_checkout_master
                                            WHERE  ch_state='Y' AND ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend;
                    
       
                          insert into #tb 
                          select '今日开台数（桌）' as title,COUNT(1) as value,'#C4C9E6' as color,0 as format 
                            from cyhq_u_table where ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend;
    
                          insert into #tb 
                          select '今日消费人数（人）' as title,isnull(SUM(int_person),0) as value,'#E46109' as color,0 as format
                                FROM cyhq_u_table  where ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend;
                
                           DECLARE @num_amount numeric(20, 4)
                           DECLARE @num_person numeric(20, 4)      
                           DECLARE @num_bill numeric(20, 4)        
  
                          SELECT @num_amount=ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00)
	                        FROM  cyhq_u_checkout_master WHERE  ch_state='Y' AND ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend;
                          select @num_person=SUM(int_person)
                                FROM cyhq_u_table  where ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend;
                          select @num_bill=count(distinct ch_payno)
                                FROM cyhq_u_checkout_master  where ch_state='Y' AND ch_branchno = @branchno AND dt_operdate between @dtbegin and @dtend;
   
   
                          insert into #tb 
                          SELECT  '今日客单价（元）' as title, (CASE WHEN @num_bill = 0 THEN 0 ELSE @num_amount / @num_bill end) AS VALUE,'#FFF014' as color,2 as format   
                          insert into #tb 
                          SELECT  '今日人均消费（元）' as title, (CASE WHEN isnull(@num_person,0) = 0 THEN 0 ELSE @num_amount / isnull(@num_person,0) end) AS VALUE,'#FFF014' as color,2 as format 
  
                          DECLARE @dt datetime 
                          DECLARE @dtFirst datetime
                          select TOP 1 @dt = dt_date from cyhq_u_day_sumup where ch_branchno = @branchno ORDER BY dt_date DESC   
                          SELECT @dtFirst = CONVERT(char(8),@dt,120)+'01'
                          select @dtbegin=min(dt_begin) from cyhq_u_day_sumup where ch_branchno = @branchno and dt_date between @dtFirst and @dt
                          --SELECT @dtbegin

                          insert into #tb 
                          SELECT '本月销售额（元）' as title,ISNULL(SUM(num_cost-num_discount-num_present-num_pay_discount),0.00) as value,'#C4C9E6' as color,
		                                                    2 as format
                                            FROM  cyhq_u_checkout_master
                                            WHERE  ch_state='Y' AND  ch_branchno = @branchno and dt_operdate between @dtbegin and @dtend

                            select * from #tb order by flowid
                            drop table #tb
                        end");

            // The list is returned in the order built above, which is the order the batches have
            // to be run. Nothing here touches a database; executing the strings is left to the
            // caller.
            return lstScript;
        }


        /// <summary>
        /// SQLSERVER用户3.0 库存储过程
        /// </summary>
        public static List<string> InitProcScript(string path)
        {
            // Reads a script file and splits it into batches at lines that are exactly GO,
            // ignoring letter case, so the result can be run one element at a time like the fixed
            // list.
            List<string> lstScript = new List<string>();

            // Collects the lines of the batch being read. It is cleared after each GO line, so no
            // text carries over into the next batch.
            string strBuffer = string.Empty;
            // Holds the most recent line from the reader. ReadLine strips the line ending, so line
            // breaks have to be added back when the line is stored.
            string strCurLine = string.Empty; // 当前行
            //本地存储过程文件
            using (StreamReader sr = new StreamReader(path, Encoding.Default))
            {
                // Peek returns -1 once the stream has no more characters, so the loop reads every
                // line of the file. The StreamReader decodes the file with Encoding.Default, so
                // the file's encoding has to match that setting.
                while (sr.Peek() > -1)  // 判断下一行是否有数据
                {
                    // A read inside the Peek check always returns a string here, so the
                    // comparisons that follow do not meet a null.
                    strCurLine = sr.ReadLine();       // 读取一行字符串信息

                    // Completely empty lines are dropped from batches. A line holding only spaces
                    // is not equal to "" and is kept, and a line such as " GO" or "GO " is not
                    // taken as a separator because nothing is trimmed.
                    if (strCurLine == "")
                    {

                    }
                    else if (strCurLine.ToUpper() != "GO")
                    {
                        // Any line other than an empty one or a GO line joins the current batch.
                        // Appending uses string concatenation, so each line builds a new string.
                        strBuffer += strCurLine;
                        // Restoring CRLF after each line keeps statements on separate lines.
                        // Without it, a line ending in a -- comment would swallow the statement
                        // that follows.
                        strBuffer += "\r\n";
                    }
                    else
                    {
                        // On a GO line the collected text becomes one list element. Two GO lines
                        // in a row add an empty string, and text after the last GO line is never
                        // added, because a batch is stored only when a GO line follows it.
                        lstScript.Add(strBuffer);//执行字符串
                        // Clearing the buffer here starts the next batch empty, so each element
                        // holds only the lines between two GO lines.
                        strBuffer = string.Empty;
                    }

                }
            }//using
            // The list holds the batches in file order. An empty file, or a file with no GO line,
            // gives an empty list.
            return lstScript;
        }


    }
}
