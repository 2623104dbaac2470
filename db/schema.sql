-- The AP module's tables (PostgreSQL in place of SQL Server), with the few SQL Server pieces the
-- module's SQL relies on. Names unquoted lower case; money and rates double precision.

create or replace function isnull(anycompatible, anycompatible) returns anycompatible
  language sql immutable as 'select coalesce($1, $2)';
create or replace function bool_eq_int(boolean, integer) returns boolean
  language sql immutable as 'select $1 = ($2 <> 0)';
create or replace function bool_ne_int(boolean, integer) returns boolean
  language sql immutable as 'select $1 <> ($2 <> 0)';
create or replace function text_concat(text, text) returns text
  language sql immutable as 'select $1 || $2';
create or replace function floor(text) returns numeric
  language sql immutable as 'select floor($1::numeric)';
create operator = (leftarg = boolean, rightarg = integer, function = bool_eq_int);
create operator <> (leftarg = boolean, rightarg = integer, function = bool_ne_int);
create operator + (leftarg = text, rightarg = text, function = text_concat);
-- SQL Server compares text without regard to case: columns compared so are citext
create extension if not exists citext;

-- Session, rights and settings
create table user_login (user_id varchar primary key, name varchar, dept varchar);
create table MenuAccess (user_id varchar, menu_key varchar, can_access integer default 0, can_new integer default 0,
  can_edit integer default 0, can_delete integer default 0, primary key (user_id, menu_key));
create table DefValueSetting (branch varchar, type varchar, def_value varchar, primary key (branch, type));
create table Fin_Table (code varchar primary key, descr varchar);
create table Period (branch varchar, module varchar, year integer, period integer, closed boolean default false,
  primary key (branch, module, year, period));
create table APActivities (branch varchar, source varchar, doc_no varchar, module varchar, activity varchar,
  done_by varchar, done_on timestamp);

-- Masters
create table Vendor (branch varchar, code varchar, name varchar, term_code varchar, gl_code varchar,
  curr varchar, total_out double precision default 0, primary key (branch, code));
create table CreditTerm (code varchar primary key, descr varchar, days integer default 0);
create table Chart (branch varchar, code varchar, descr varchar, primary key (branch, code));
create table ChartDetail (branch varchar, module varchar, code varchar, primary key (branch, module, code));
create table Currency (code varchar primary key, description varchar, sign varchar);
create table XRate (currency varchar, enddate timestamp, exprate double precision, imprate double precision,
  primary key (currency, enddate));
create table Source (branch varchar, code varchar, descr varchar, module varchar, doc_type varchar,
  auto_no boolean default false, doc_ctrl boolean default false, ctrl_no integer default 0, primary key (branch, code));
create table SourceAutoNo (branch varchar, code varchar, last_no integer default 0, primary key (branch, code));
create table ReversedPosting (branch varchar, source varchar, doc_no varchar, batch_no varchar, doc_type varchar,
  doc_date timestamp, reversed_date timestamp, reversed_remark varchar, reversed_by varchar, fr_module varchar,
  primary key (branch, source, doc_no, batch_no, doc_type, reversed_date));
create table Product (branch varchar, code varchar, descr varchar, gl_code varchar, primary key (branch, code));
create table Vendor_Product (branch varchar, vendor varchar, prod_code varchar, prod_descr varchar, curr varchar,
  unit_price double precision, rate double precision, primary key (branch, vendor, prod_code));
create table SaleCode (branch varchar, code varchar, descr varchar, primary key (branch, code));
create table ExpensesCode (branch varchar, code varchar, description varchar, gl_code varchar, primary key (branch, code));
create table ModuleAccess (branch varchar, code varchar, type varchar, module_id varchar, primary key (branch, code, type, module_id));

-- AP documents
create table DMAPBoth (branch varchar, source varchar, doc_no varchar, batch_no varchar, vendor varchar, doc_type citext,
  trx_date timestamp, doc_date timestamp, due_date timestamp, currency varchar, rate double precision,
  amount double precision default 0, note_amt double precision default 0, paid_amt double precision default 0,
  paid boolean default false, full_paid_on timestamp, fr_module varchar, ap_posted boolean default false,
  dm_posted boolean default false, status varchar default 'A', irn_no varchar, job_related boolean default false, singleinvno varchar,
  primary key (branch, source, doc_no));
create table APHdr (branch varchar, source varchar, doc_no varchar, batch_no varchar, vendor varchar, doc_type varchar,
  trx_date timestamp, doc_date timestamp, due_date timestamp, term_code varchar, curr varchar, rate double precision,
  amount double precision default 0, paid_amt double precision default 0, po_related boolean default false,
  job_related boolean default false, doc_related boolean default false, completed boolean default false,
  irn_no varchar, remark varchar, created_by varchar, fr_module varchar, period integer, year integer,
  primary key (branch, source, doc_no));
create table APItm (branch varchar, source varchar, doc_no varchar, line_no integer, batch_no varchar, vendor varchar,
  gl_code varchar, gl_desc varchar, currency varchar, rate double precision, amount double precision,
  do_no varchar, ref_no integer, primary key (branch, source, doc_no, line_no));
create table HAPHdr (like APHdr including all);
alter table HAPHdr add full_paid_on timestamp;
create table HAPItm (like APItm including all);
create table APHdrC (like APHdr);
alter table APHdrC drop period, drop year, add del_id timestamp, add del_by varchar;
alter table APHdrC add primary key (branch, source, doc_no, del_id);
create table APItmC (like APItm);
alter table APItmC add del_id timestamp;
create table DMAPNote (branch varchar, inv_source varchar, inv_doc varchar, note_source varchar, note_doc varchar,
  vendor varchar, note_doc_date timestamp, rate double precision, doc_type varchar, amount double precision,
  is_open boolean default true, match_by varchar, primary key (branch, inv_source, inv_doc, note_source, note_doc));
create table DMAPJob (branch varchar, source varchar, doc_no varchar, job_no varchar, sub_job varchar,
  primary key (branch, source, doc_no, job_no));
create table DMAPJobC (branch varchar, source varchar, doc_no varchar, job_no varchar, sub_job varchar, del_id timestamp,
  primary key (branch, source, doc_no, job_no, del_id));
create table DMAPOtherJob (branch varchar, source varchar, doc_no varchar, job_no varchar, cust_ref_no varchar,
  cargodesc1 varchar, cargodesc2 varchar, primary key (branch, source, doc_no));
create table DMAPOtherJobC (like DMAPOtherJob);
alter table DMAPOtherJobC add del_id timestamp;
create table APBatch (branchid varchar, batchno varchar, financeperiod varchar, description varchar,
  batchtotalamt double precision default 0, totaltrx integer default 0, printedyn varchar, createdby varchar,
  datecreated timestamp, postedyn varchar default 'N', posteddate timestamp, postedby varchar,
  primary key (branchid, batchno, financeperiod));
create table GLBatch (branchid varchar, batchno varchar, financeperiod varchar, description varchar,
  batchtotalamt double precision, totaltrx integer, createdby varchar, datecreated timestamp, postedyn varchar);
create table AdjHdr (branch varchar, source varchar, doc_no varchar, type varchar, cust_code varchar, trx_date timestamp,
  doc_date timestamp, remark varchar, is_cust boolean default false, adj_acct varchar, created_by varchar,
  batch_no varchar, posted boolean default false, primary key (branch, source, doc_no, type));
create table AdjItm (branch varchar, source varchar, doc_no varchar, type varchar, ref_source varchar, ref_doc varchar,
  ref_curr varchar, ref_rate double precision, adj_amt double precision, batch_no varchar, posted boolean default false,
  primary key (branch, source, doc_no, type, ref_source, ref_doc));
create table OpenBal (branch varchar, type varchar, cust_code varchar, trx_date timestamp, doc_date timestamp, curr varchar,
  rate double precision, open_bal double precision, transfer boolean default false, source varchar, doc_no varchar,
  primary key (branch, type, cust_code));
create table DMHeader (branch varchar, source varchar, doc_no varchar, batch_no varchar, vendor varchar, trx_date timestamp,
  doc_date timestamp, due_date timestamp, currency varchar, rate double precision, amount double precision,
  remark varchar, singleinvno varchar, generated boolean default false, primary key (branch, source, doc_no));
create table DMItem (branch varchar, source varchar, doc_no varchar, batch_no varchar, line_no integer, purchasecode varchar,
  itemdesc varchar, currency varchar, rate double precision, totalamount double precision,
  primary key (branch, source, doc_no, batch_no, line_no));
create table DMAPSingleInv (branch varchar, singleinvno varchar, source varchar, batch_no varchar, vendor varchar,
  trx_date timestamp, purchasecode varchar, remark varchar, generated boolean default false,
  primary key (branch, singleinvno, source));

-- GL
create table HGLHdr (branch varchar, source varchar, doc_no varchar, batch_no varchar, trx_date timestamp, doc_date timestamp,
  cust_ven varchar, curr varchar, rate double precision, amount double precision, remark varchar, created_by varchar,
  fr_module varchar, primary key (branch, source, doc_no));
create table HGLItm (branch varchar, source varchar, doc_no varchar, line_no integer, cust_code varchar, batch_no varchar,
  trx_date timestamp, doc_date timestamp, gl_code varchar, gl_descr varchar, curr varchar, rate double precision,
  amount double precision, fr_module varchar, primary key (branch, source, doc_no, line_no));
create table GLChartSum (branch varchar, gl_code varchar, year integer, period integer, amount double precision default 0,
  primary key (branch, gl_code, year, period));

-- Cash book
create table CBBoth (branch varchar, source varchar, doc_no varchar, cb_type varchar, batch_no varchar, trx_date timestamp,
  doc_date timestamp, cheque_date timestamp, trx_type varchar, pay_type varchar, cust_code varchar, bank_code varchar,
  acct_no varchar, cheque_no varchar, bank_slip varchar, cust_bank varchar, curr varchar, rate double precision,
  amount double precision, bank_chgr double precision, bank_chgr_code varchar, remark varchar, completed boolean default false,
  created_by varchar, fr_module varchar, posted boolean default false, bank_recon boolean default false,
  printed boolean default false, stmt_year integer, stmt_mth integer, preprint_no varchar, status varchar,
  primary key (branch, source, doc_no, cb_type));
create table HCBHdr (branch varchar, source varchar, doc_no varchar, cb_type varchar, batch_no varchar, trx_date timestamp,
  doc_date timestamp, trx_type varchar, pay_type varchar, cust_code varchar, bank_code varchar, acct_no varchar,
  cust_bank varchar, cheque_no varchar, cheque_date timestamp, bank_slip varchar, curr varchar, rate double precision,
  amount double precision, bank_chgr double precision, bank_chgr_code varchar, remark varchar, completed boolean default false,
  created_by varchar, fr_module varchar, primary key (branch, source, doc_no, cb_type));
create table HCBItm (branch varchar, source varchar, doc_no varchar, cb_type varchar, inv_source varchar, inv_doc varchar,
  batch_no varchar, trx_type varchar, inv_curr varchar, inv_rate double precision, amount double precision,
  gainloss double precision default 0, primary key (branch, source, doc_no, cb_type, inv_source, inv_doc));
create table HCBItmReqPayment (branch varchar, source varchar, doc_no varchar, line_no integer, job_no varchar,
  gl_code varchar, descr varchar, amount double precision, primary key (branch, source, doc_no, line_no));

-- Purchasing
create table PRHdr (branch varchar, source varchar, doc_no varchar, trx_date timestamp, req_date timestamp, remark varchar,
  request_by varchar, approved_by varchar, dept varchar, condition varchar, approved_status varchar default 'P',
  approved_remark varchar, approved_on timestamp, ready boolean default false, process boolean default false,
  primary key (branch, source, doc_no));
create table PRItm (branch varchar, source varchar, doc_no varchar, line_no integer, prod_code varchar, prod_descr varchar,
  qty double precision, vendor varchar, primary key (branch, source, doc_no, line_no));
create table PRCost (branch varchar, source varchar, doc_no varchar, prod_code varchar, line_no integer, vendor varchar,
  curr varchar, rate double precision, unit_price double precision, amount double precision, quotation_no varchar,
  approved_status varchar default 'P', approved_by varchar, approved_on timestamp, approved_remark varchar,
  po_source varchar, po_no varchar, inv_source varchar, inv_docno varchar, primary key (branch, source, doc_no, prod_code));
create table POHdr (branch varchar, source varchar, doc_no varchar, vendor varchar, trx_date timestamp, doc_date timestamp,
  req_date timestamp, curr varchar, rate double precision, amount double precision, remark varchar, created_by varchar,
  inv_source varchar, inv_docno varchar, primary key (branch, source, doc_no));
create table DOHdr (branch varchar, vendor varchar, do_no varchar, do_date timestamp, primary key (branch, vendor, do_no));
create table DOItm (branch varchar, vendor varchar, do_no varchar, line_no integer, po_source varchar, po_doc varchar,
  ref_no integer, prod_code varchar, del_qty double precision, unit_price double precision, inv_source varchar,
  inv_doc varchar, primary key (branch, vendor, do_no, line_no));

-- Operations (CargoCare) job list
create table JCOMBINE (job_no varchar, sub_job varchar, trx_type varchar, date timestamp, primary key (job_no, sub_job));
