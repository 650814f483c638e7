-- DataQualityCheck's database, in PostgreSQL's dialect (the engine behind the SQL Server stand-in in
-- stubs/), with small sample data. Load it into a fresh database with psql -v root=<checkout>: the
-- folder settings point at <checkout>/files/..., which the README's commands create.

create table pdistributor(distributorid varchar(15) primary key, distributor varchar(100), branchid int, branch varchar(100), isactive int);
create table pdate(date date primary key);
create table settings(id varchar(50) primary key, name varchar(500));
create table filetypemaster(id int primary key, controlid varchar(20));
create table distributorfiletypesettings(distributorid varchar(15), filetype int, fileextension int, filesequence int, upcfromtextfile int, unitfromvolume int, erpcode varchar(50), namingconvension varchar(100), dateformat varchar(20));

-- The transaction rows, with the columns of a day file in order.
create table sales(vouchernumber varchar(30), voucherdate date, vendorcode varchar(30), productcode varchar(30), salequantity numeric(18,4), freequantity numeric(18,4), chalannumber varchar(30), chalandate date, packing numeric(18,4), prst numeric(18,2), distributorid varchar(15));
create table competitionsales (like sales);
create table purchase (like sales);
create table othertrans (like sales);

create table dataqcdistdatecount(distributorid varchar(15), date date, filerecordcount int, dbrecordcount int, countdifference int, filetype varchar(10), filesalesquantity numeric(18,4), dbsalesquantity numeric(18,4), salesquantitydifference numeric(18,4));
create table dataqcdistdatedbcount(distributorid varchar(15), date date, recordcount int, filetype varchar(10), salesquantity numeric(18,4));
create table splitfileinfo(distributor varchar(15), date date, filetype varchar(10), hashcode varchar(32), timestamp timestamp);
create table splitfileinfo_movedentries(distributor varchar(15), date date, filetype varchar(10), hashcode varchar(32), timestamp timestamp, movedon timestamp);

-- A distributor's rows of one selection (IN, DN or OT) between two days, in the columns of a day file,
-- with the dates as dd/Mon/yyyy text.
create function prDBDayWiseFile(distributor text, startdate date, enddate date, selection text)
returns table(vouchernumber varchar, voucherdate text, vendorcode varchar, productcode varchar, salequantity numeric, freequantity numeric, chalannumber varchar, chalandate text, packing numeric, prst numeric)
language sql as $$
  select t.vouchernumber, to_char(t.voucherdate, 'DD/Mon/YYYY'), t.vendorcode, t.productcode, t.salequantity, t.freequantity, t.chalannumber, to_char(t.chalandate, 'DD/Mon/YYYY'), t.packing, t.prst
  from (select *, 'IN' as selection from sales union all select *, 'IN' from competitionsales
        union all select *, 'DN' from purchase union all select *, 'OT' from othertrans) t
  where t.selection = $4 and t.distributorid = $1 and t.voucherdate between $2 and $3
$$;

insert into settings values
  ('IMPORTPATH', :'root' || '/files/Import'),
  ('IFIToolEXEPath', :'root' || '/db'),
  ('BACKUPTXTPATH', :'root' || '/files/Backup'),
  ('DBDaywiseFiles', :'root' || '/files/DBDaywiseFiles'),
  ('BeforeDBDaywiseFiles', :'root' || '/files/BeforeDBDaywiseFiles'),
  ('COMPANYALIAS', 'DQC');

insert into pdistributor values
  ('000000000000042', 'Alpha Traders', 1, 'North', 1),
  ('000000000000043', 'Beta Stores', 2, 'South', 1),
  ('000000000000044', 'Gamma Agencies', 2, 'South', 0);
insert into pdate select generate_series(date '2020-01-01', date '2020-12-31', interval '1 day');
insert into filetypemaster values (1, 'DAYWISE'), (2, 'txt');
insert into distributorfiletypesettings values
  ('000000000000042', 1, 2, 1, 0, 0, 'ERP42', 'SEL_ID_DATE', 'dd/MMM/yyyy'),
  ('000000000000043', 1, 2, 1, 0, 0, 'ERP43', 'SEL_ID_DATE', 'dd/MMM/yyyy'),
  ('000000000000044', 1, 2, 1, 0, 0, 'ERP44', 'SEL_ID_DATE', 'dd/MMM/yyyy');

insert into sales values
  ('S1', '2020-01-01', 'R1', 'P1', 5, 1, 'C1', '2020-01-01', 12, 10.50, '000000000000042'),
  ('S2', '2020-01-01', 'R2', 'P2', 3, 0, 'C2', '2020-01-01', 6, 8.25, '000000000000042'),
  ('S3', '2020-01-02', 'R1', 'P1', 4, 0, 'C3', '2020-01-02', 12, 10.50, '000000000000042'),
  ('S4', '2020-01-03', 'R3', 'P3', 6, 2, 'C4', '2020-01-03', 24, 4.00, '000000000000042'),
  ('S5', '2020-01-01', 'R4', 'P1', 7, 0, 'C5', '2020-01-01', 12, 10.50, '000000000000043'),
  ('S6', '2020-01-02', 'R4', 'P2', 2, 0, 'C6', '2020-01-02', 6, 8.25, '000000000000043'),
  ('S7', '2020-01-01', 'R5', 'P1', 1, 0, 'C7', '2020-01-01', 12, 10.50, '000000000000044');
insert into competitionsales values
  ('X1', '2020-01-01', 'R1', 'Q1', 2, 0, 'C8', '2020-01-01', 10, 9.00, '000000000000042');
insert into purchase values
  ('D1', '2020-01-01', 'V1', 'P1', 50, 0, 'C9', '2020-01-01', 12, 9.50, '000000000000042'),
  ('D2', '2020-01-02', 'V1', 'P2', 30, 0, 'C10', '2020-01-02', 6, 7.25, '000000000000042'),
  ('D3', '2020-01-03', 'V2', 'P3', 24, 0, 'C11', '2020-01-03', 24, 3.50, '000000000000042'),
  ('D4', '2020-01-02', 'V1', 'P2', 30, 0, 'C12', '2020-01-02', 6, 7.25, '000000000000043');
insert into othertrans values
  ('O1', '2020-01-01', 'V1', 'P1', 1, 0, 'C13', '2020-01-01', 12, 10.50, '000000000000042'),
  ('O2', '2020-01-02', 'V1', 'P2', 2, 0, 'C14', '2020-01-02', 6, 8.25, '000000000000042'),
  ('O3', '2020-01-03', 'V2', 'P1', 1, 0, 'C15', '2020-01-03', 12, 10.50, '000000000000043');

-- What an earlier import left for Alpha Traders' IN files of 1 and 2 Jan 2020, before their rows changed.
insert into splitfileinfo values
  ('000000000000042', '2020-01-01', 'IN', '0123456789abcdef0123456789abcdef', '2020-01-05 10:00'),
  ('000000000000042', '2020-01-02', 'IN', 'fedcba9876543210fedcba9876543210', '2020-01-05 10:00');
