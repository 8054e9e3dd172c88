-- The tables that the pharmacy prints read.

CREATE TABLE currency_mst (
    currancy     text NOT NULL,
    coinnotation text NOT NULL
);

CREATE TABLE param_mst (
    ho_code   text NOT NULL,
    ph_code   text NOT NULL,
    mhc_gst   text NOT NULL,
    mhc_gstin text,
    currancy  text,
    PRIMARY KEY (ho_code, ph_code)
);

CREATE TABLE drug_licence (
    ph_code    text NOT NULL,
    phd_dlno   text NOT NULL,
    phd_dldate text NOT NULL
);

CREATE TABLE user_menu (
    ho_code        text NOT NULL,
    user_code      text NOT NULL,
    module         text NOT NULL,
    menu_type      text NOT NULL,
    cmenu_uniqueid text NOT NULL
);

CREATE TABLE bill_mst (
    bmc_slno     integer PRIMARY KEY,
    bm_no        text NOT NULL,
    bmd_date     date NOT NULL,
    bmc_cacr     text NOT NULL,
    bmc_ipop     text NOT NULL,
    bmc_cancel   text NOT NULL DEFAULT 'N',
    bmc_igstbill text NOT NULL DEFAULT 'N',
    pt_no        text NOT NULL,
    ptc_ptname   text,
    dpc_desc     text,
    bmn_yearage  integer NOT NULL DEFAULT 0,
    bmn_monthage integer NOT NULL DEFAULT 0,
    bmn_dayage   integer NOT NULL DEFAULT 0,
    pattype      text,
    fulladdress  text,
    doc_name     text,
    cuc_name     text,
    bdc_no       text,
    nsc_desc     text,
    remarks      text,
    username     text,
    counter      text,
    ouc_desc     text
);

-- The bill's lines, with what was billed.
CREATE TABLE bill_dtl (
    bdn_slno        integer PRIMARY KEY,
    bmc_slno        integer NOT NULL REFERENCES bill_mst,
    it_code         text NOT NULL,
    itc_desc        text NOT NULL,
    genericname     text,
    mfc_desc        text,
    mfc_alias       text,
    itc_hsncode     text,
    itc_batchno     text,
    itd_expdate     date,
    itn_mrp         numeric(12,2) NOT NULL,
    itn_originalmrp numeric(12,2) NOT NULL,
    itemmrpwithtax  numeric(12,2) NOT NULL,
    txn_salper      numeric(6,2) NOT NULL DEFAULT 0,
    bdn_cgstper     numeric(6,2) NOT NULL DEFAULT 0,
    bdn_sgstper     numeric(6,2) NOT NULL DEFAULT 0,
    mrn_igstper     numeric(6,2) NOT NULL DEFAULT 0,
    rpc_scheme      text NOT NULL DEFAULT 'N',
    sc_code         text,
    qty             integer NOT NULL,
    looseqty        integer NOT NULL DEFAULT 0,
    amount          numeric(12,2) NOT NULL,
    bmn_disamt      numeric(12,2) NOT NULL DEFAULT 0,
    bmn_saletax     numeric(12,2) NOT NULL DEFAULT 0,
    bdn_cgstamt     numeric(12,2) NOT NULL DEFAULT 0,
    bdn_sgstamt     numeric(12,2) NOT NULL DEFAULT 0,
    bdn_igstamt     numeric(12,2) NOT NULL DEFAULT 0,
    totalch         numeric(12,2) NOT NULL DEFAULT 0,
    totalcr         numeric(12,2) NOT NULL DEFAULT 0,
    totcess         numeric(12,2) NOT NULL DEFAULT 0,
    copayment       numeric(12,2) NOT NULL DEFAULT 0
);

CREATE TABLE return_mst (
    mrc_slno integer PRIMARY KEY,
    bmc_slno integer NOT NULL REFERENCES bill_mst
);

-- What a return took back of a bill line.
CREATE TABLE return_dtl (
    mrc_slno    integer NOT NULL REFERENCES return_mst,
    bdn_slno    integer NOT NULL REFERENCES bill_dtl,
    qty         integer NOT NULL DEFAULT 0,
    looseqty    integer NOT NULL DEFAULT 0,
    amount      numeric(12,2) NOT NULL DEFAULT 0,
    bmn_disamt  numeric(12,2) NOT NULL DEFAULT 0,
    bmn_saletax numeric(12,2) NOT NULL DEFAULT 0,
    bdn_cgstamt numeric(12,2) NOT NULL DEFAULT 0,
    bdn_sgstamt numeric(12,2) NOT NULL DEFAULT 0,
    bdn_igstamt numeric(12,2) NOT NULL DEFAULT 0,
    totalch     numeric(12,2) NOT NULL DEFAULT 0,
    totalcr     numeric(12,2) NOT NULL DEFAULT 0,
    totcess     numeric(12,2) NOT NULL DEFAULT 0,
    copayment   numeric(12,2) NOT NULL DEFAULT 0
);

CREATE TABLE presc_dtl (
    bmc_slno     integer NOT NULL REFERENCES bill_mst,
    it_code      text NOT NULL,
    unc_desc     text,
    vsc_strength text,
    dosage       text,
    days         integer,
    period_type  text,
    mr_desc      text,
    remarks      text
);

CREATE TABLE bill_print_count (
    bmc_slno    integer PRIMARY KEY,
    print_count integer NOT NULL
);
