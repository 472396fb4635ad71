namespace CyriVel.ElRechnung {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/")]
    public enum LanguageType {
        
        /// <remarks/>
        aar,
        
        /// <remarks/>
        abk,
        
        /// <remarks/>
        ace,
        
        /// <remarks/>
        ach,
        
        /// <remarks/>
        ada,
        
        /// <remarks/>
        ady,
        
        /// <remarks/>
        afa,
        
        /// <remarks/>
        afh,
        
        /// <remarks/>
        afr,
        
        /// <remarks/>
        aka,
        
        /// <remarks/>
        akk,
        
        /// <remarks/>
        alb,
        
        /// <remarks/>
        sqi,
        
        /// <remarks/>
        ale,
        
        /// <remarks/>
        alg,
        
        /// <remarks/>
        amh,
        
        /// <remarks/>
        ang,
        
        /// <remarks/>
        apa,
        
        /// <remarks/>
        ara,
        
        /// <remarks/>
        arc,
        
        /// <remarks/>
        arg,
        
        /// <remarks/>
        arm,
        
        /// <remarks/>
        hye,
        
        /// <remarks/>
        arn,
        
        /// <remarks/>
        arp,
        
        /// <remarks/>
        art,
        
        /// <remarks/>
        arw,
        
        /// <remarks/>
        asm,
        
        /// <remarks/>
        ast,
        
        /// <remarks/>
        ath,
        
        /// <remarks/>
        aus,
        
        /// <remarks/>
        ava,
        
        /// <remarks/>
        ave,
        
        /// <remarks/>
        awa,
        
        /// <remarks/>
        aym,
        
        /// <remarks/>
        aze,
        
        /// <remarks/>
        bad,
        
        /// <remarks/>
        bai,
        
        /// <remarks/>
        bak,
        
        /// <remarks/>
        bal,
        
        /// <remarks/>
        bam,
        
        /// <remarks/>
        ban,
        
        /// <remarks/>
        baq,
        
        /// <remarks/>
        eus,
        
        /// <remarks/>
        bas,
        
        /// <remarks/>
        bat,
        
        /// <remarks/>
        bej,
        
        /// <remarks/>
        bem,
        
        /// <remarks/>
        ben,
        
        /// <remarks/>
        ber,
        
        /// <remarks/>
        bho,
        
        /// <remarks/>
        bih,
        
        /// <remarks/>
        bik,
        
        /// <remarks/>
        bin,
        
        /// <remarks/>
        bis,
        
        /// <remarks/>
        bla,
        
        /// <remarks/>
        bnt,
        
        /// <remarks/>
        bos,
        
        /// <remarks/>
        bra,
        
        /// <remarks/>
        bre,
        
        /// <remarks/>
        btk,
        
        /// <remarks/>
        bua,
        
        /// <remarks/>
        bug,
        
        /// <remarks/>
        bul,
        
        /// <remarks/>
        bur,
        
        /// <remarks/>
        mya,
        
        /// <remarks/>
        byn,
        
        /// <remarks/>
        cad,
        
        /// <remarks/>
        cai,
        
        /// <remarks/>
        car,
        
        /// <remarks/>
        cat,
        
        /// <remarks/>
        cau,
        
        /// <remarks/>
        ceb,
        
        /// <remarks/>
        cel,
        
        /// <remarks/>
        cha,
        
        /// <remarks/>
        chb,
        
        /// <remarks/>
        che,
        
        /// <remarks/>
        chg,
        
        /// <remarks/>
        chi,
        
        /// <remarks/>
        zho,
        
        /// <remarks/>
        chk,
        
        /// <remarks/>
        chm,
        
        /// <remarks/>
        chn,
        
        /// <remarks/>
        cho,
        
        /// <remarks/>
        chp,
        
        /// <remarks/>
        chr,
        
        /// <remarks/>
        chu,
        
        /// <remarks/>
        chv,
        
        /// <remarks/>
        chy,
        
        /// <remarks/>
        cmc,
        
        /// <remarks/>
        cop,
        
        /// <remarks/>
        cor,
        
        /// <remarks/>
        cos,
        
        /// <remarks/>
        cpe,
        
        /// <remarks/>
        cpf,
        
        /// <remarks/>
        cpp,
        
        /// <remarks/>
        cre,
        
        /// <remarks/>
        crh,
        
        /// <remarks/>
        crp,
        
        /// <remarks/>
        csb,
        
        /// <remarks/>
        cus,
        
        /// <remarks/>
        cze,
        
        /// <remarks/>
        ces,
        
        /// <remarks/>
        dak,
        
        /// <remarks/>
        dan,
        
        /// <remarks/>
        dar,
        
        /// <remarks/>
        day,
        
        /// <remarks/>
        del,
        
        /// <remarks/>
        den,
        
        /// <remarks/>
        dgr,
        
        /// <remarks/>
        din,
        
        /// <remarks/>
        div,
        
        /// <remarks/>
        doi,
        
        /// <remarks/>
        dra,
        
        /// <remarks/>
        dsb,
        
        /// <remarks/>
        dua,
        
        /// <remarks/>
        dum,
        
        /// <remarks/>
        dut,
        
        /// <remarks/>
        nld,
        
        /// <remarks/>
        dyu,
        
        /// <remarks/>
        dzo,
        
        /// <remarks/>
        efi,
        
        /// <remarks/>
        egy,
        
        /// <remarks/>
        eka,
        
        /// <remarks/>
        elx,
        
        /// <remarks/>
        eng,
        
        /// <remarks/>
        enm,
        
        /// <remarks/>
        epo,
        
        /// <remarks/>
        est,
        
        /// <remarks/>
        ewe,
        
        /// <remarks/>
        ewo,
        
        /// <remarks/>
        fan,
        
        /// <remarks/>
        fao,
        
        /// <remarks/>
        fat,
        
        /// <remarks/>
        fij,
        
        /// <remarks/>
        fil,
        
        /// <remarks/>
        fin,
        
        /// <remarks/>
        fiu,
        
        /// <remarks/>
        fon,
        
        /// <remarks/>
        fre,
        
        /// <remarks/>
        fra,
        
        /// <remarks/>
        frm,
        
        /// <remarks/>
        fro,
        
        /// <remarks/>
        fry,
        
        /// <remarks/>
        ful,
        
        /// <remarks/>
        fur,
        
        /// <remarks/>
        gaa,
        
        /// <remarks/>
        gay,
        
        /// <remarks/>
        gba,
        
        /// <remarks/>
        gem,
        
        /// <remarks/>
        geo,
        
        /// <remarks/>
        kat,
        
        /// <remarks/>
        ger,
        
        /// <remarks/>
        deu,
        
        /// <remarks/>
        gez,
        
        /// <remarks/>
        gil,
        
        /// <remarks/>
        gla,
        
        /// <remarks/>
        gle,
        
        /// <remarks/>
        glg,
        
        /// <remarks/>
        glv,
        
        /// <remarks/>
        gmh,
        
        /// <remarks/>
        goh,
        
        /// <remarks/>
        gon,
        
        /// <remarks/>
        gor,
        
        /// <remarks/>
        got,
        
        /// <remarks/>
        grb,
        
        /// <remarks/>
        grc,
        
        /// <remarks/>
        gre,
        
        /// <remarks/>
        ell,
        
        /// <remarks/>
        grn,
        
        /// <remarks/>
        guj,
        
        /// <remarks/>
        gwi,
        
        /// <remarks/>
        hai,
        
        /// <remarks/>
        hat,
        
        /// <remarks/>
        hau,
        
        /// <remarks/>
        haw,
        
        /// <remarks/>
        heb,
        
        /// <remarks/>
        her,
        
        /// <remarks/>
        hil,
        
        /// <remarks/>
        him,
        
        /// <remarks/>
        hin,
        
        /// <remarks/>
        hit,
        
        /// <remarks/>
        hmn,
        
        /// <remarks/>
        hmo,
        
        /// <remarks/>
        hsb,
        
        /// <remarks/>
        hun,
        
        /// <remarks/>
        hup,
        
        /// <remarks/>
        iba,
        
        /// <remarks/>
        ibo,
        
        /// <remarks/>
        ice,
        
        /// <remarks/>
        isl,
        
        /// <remarks/>
        ido,
        
        /// <remarks/>
        iii,
        
        /// <remarks/>
        ijo,
        
        /// <remarks/>
        iku,
        
        /// <remarks/>
        ile,
        
        /// <remarks/>
        ilo,
        
        /// <remarks/>
        ina,
        
        /// <remarks/>
        inc,
        
        /// <remarks/>
        ind,
        
        /// <remarks/>
        ine,
        
        /// <remarks/>
        inh,
        
        /// <remarks/>
        ipk,
        
        /// <remarks/>
        ira,
        
        /// <remarks/>
        iro,
        
        /// <remarks/>
        ita,
        
        /// <remarks/>
        jbo,
        
        /// <remarks/>
        jav,
        
        /// <remarks/>
        jpn,
        
        /// <remarks/>
        jpr,
        
        /// <remarks/>
        jrb,
        
        /// <remarks/>
        kaa,
        
        /// <remarks/>
        kab,
        
        /// <remarks/>
        kac,
        
        /// <remarks/>
        kal,
        
        /// <remarks/>
        kam,
        
        /// <remarks/>
        kan,
        
        /// <remarks/>
        kar,
        
        /// <remarks/>
        kas,
        
        /// <remarks/>
        kau,
        
        /// <remarks/>
        kaw,
        
        /// <remarks/>
        kaz,
        
        /// <remarks/>
        kbd,
        
        /// <remarks/>
        kha,
        
        /// <remarks/>
        khi,
        
        /// <remarks/>
        khm,
        
        /// <remarks/>
        kho,
        
        /// <remarks/>
        kik,
        
        /// <remarks/>
        kin,
        
        /// <remarks/>
        kir,
        
        /// <remarks/>
        kmb,
        
        /// <remarks/>
        kok,
        
        /// <remarks/>
        kom,
        
        /// <remarks/>
        kon,
        
        /// <remarks/>
        kor,
        
        /// <remarks/>
        kos,
        
        /// <remarks/>
        kpe,
        
        /// <remarks/>
        krc,
        
        /// <remarks/>
        kro,
        
        /// <remarks/>
        kru,
        
        /// <remarks/>
        kua,
        
        /// <remarks/>
        kum,
        
        /// <remarks/>
        kur,
        
        /// <remarks/>
        kut,
        
        /// <remarks/>
        lad,
        
        /// <remarks/>
        lah,
        
        /// <remarks/>
        lam,
        
        /// <remarks/>
        lao,
        
        /// <remarks/>
        lat,
        
        /// <remarks/>
        lav,
        
        /// <remarks/>
        lez,
        
        /// <remarks/>
        lim,
        
        /// <remarks/>
        lin,
        
        /// <remarks/>
        lit,
        
        /// <remarks/>
        lol,
        
        /// <remarks/>
        loz,
        
        /// <remarks/>
        ltz,
        
        /// <remarks/>
        lua,
        
        /// <remarks/>
        lub,
        
        /// <remarks/>
        lug,
        
        /// <remarks/>
        lui,
        
        /// <remarks/>
        lun,
        
        /// <remarks/>
        luo,
        
        /// <remarks/>
        lus,
        
        /// <remarks/>
        mac,
        
        /// <remarks/>
        mkd,
        
        /// <remarks/>
        mad,
        
        /// <remarks/>
        mag,
        
        /// <remarks/>
        mah,
        
        /// <remarks/>
        mai,
        
        /// <remarks/>
        mak,
        
        /// <remarks/>
        mal,
        
        /// <remarks/>
        man,
        
        /// <remarks/>
        mao,
        
        /// <remarks/>
        mri,
        
        /// <remarks/>
        map,
        
        /// <remarks/>
        mar,
        
        /// <remarks/>
        mas,
        
        /// <remarks/>
        may,
        
        /// <remarks/>
        msa,
        
        /// <remarks/>
        mdf,
        
        /// <remarks/>
        mdr,
        
        /// <remarks/>
        men,
        
        /// <remarks/>
        mga,
        
        /// <remarks/>
        mic,
        
        /// <remarks/>
        min,
        
        /// <remarks/>
        mis,
        
        /// <remarks/>
        mkh,
        
        /// <remarks/>
        mlg,
        
        /// <remarks/>
        mlt,
        
        /// <remarks/>
        mnc,
        
        /// <remarks/>
        mni,
        
        /// <remarks/>
        mno,
        
        /// <remarks/>
        moh,
        
        /// <remarks/>
        mol,
        
        /// <remarks/>
        mon,
        
        /// <remarks/>
        mos,
        
        /// <remarks/>
        mul,
        
        /// <remarks/>
        mun,
        
        /// <remarks/>
        mus,
        
        /// <remarks/>
        mwl,
        
        /// <remarks/>
        mwr,
        
        /// <remarks/>
        myn,
        
        /// <remarks/>
        myv,
        
        /// <remarks/>
        nah,
        
        /// <remarks/>
        nai,
        
        /// <remarks/>
        nap,
        
        /// <remarks/>
        nau,
        
        /// <remarks/>
        nav,
        
        /// <remarks/>
        nbl,
        
        /// <remarks/>
        nde,
        
        /// <remarks/>
        ndo,
        
        /// <remarks/>
        nds,
        
        /// <remarks/>
        nep,
        
        /// <remarks/>
        @new,
        
        /// <remarks/>
        nia,
        
        /// <remarks/>
        nic,
        
        /// <remarks/>
        niu,
        
        /// <remarks/>
        nno,
        
        /// <remarks/>
        nob,
        
        /// <remarks/>
        nog,
        
        /// <remarks/>
        non,
        
        /// <remarks/>
        nor,
        
        /// <remarks/>
        nso,
        
        /// <remarks/>
        nub,
        
        /// <remarks/>
        nwc,
        
        /// <remarks/>
        nya,
        
        /// <remarks/>
        nym,
        
        /// <remarks/>
        nyn,
        
        /// <remarks/>
        nyo,
        
        /// <remarks/>
        nzi,
        
        /// <remarks/>
        oci,
        
        /// <remarks/>
        oji,
        
        /// <remarks/>
        ori,
        
        /// <remarks/>
        orm,
        
        /// <remarks/>
        osa,
        
        /// <remarks/>
        oss,
        
        /// <remarks/>
        ota,
        
        /// <remarks/>
        oto,
        
        /// <remarks/>
        paa,
        
        /// <remarks/>
        pag,
        
        /// <remarks/>
        pal,
        
        /// <remarks/>
        pam,
        
        /// <remarks/>
        pan,
        
        /// <remarks/>
        pap,
        
        /// <remarks/>
        pau,
        
        /// <remarks/>
        peo,
        
        /// <remarks/>
        per,
        
        /// <remarks/>
        fas,
        
        /// <remarks/>
        phi,
        
        /// <remarks/>
        phn,
        
        /// <remarks/>
        pli,
        
        /// <remarks/>
        pol,
        
        /// <remarks/>
        pon,
        
        /// <remarks/>
        por,
        
        /// <remarks/>
        pra,
        
        /// <remarks/>
        pro,
        
        /// <remarks/>
        pus,
        
        /// <remarks/>
        que,
        
        /// <remarks/>
        raj,
        
        /// <remarks/>
        rap,
        
        /// <remarks/>
        rar,
        
        /// <remarks/>
        roa,
        
        /// <remarks/>
        roh,
        
        /// <remarks/>
        rom,
        
        /// <remarks/>
        rum,
        
        /// <remarks/>
        ron,
        
        /// <remarks/>
        run,
        
        /// <remarks/>
        rus,
        
        /// <remarks/>
        sad,
        
        /// <remarks/>
        sag,
        
        /// <remarks/>
        sah,
        
        /// <remarks/>
        sai,
        
        /// <remarks/>
        sal,
        
        /// <remarks/>
        sam,
        
        /// <remarks/>
        san,
        
        /// <remarks/>
        sas,
        
        /// <remarks/>
        sat,
        
        /// <remarks/>
        scc,
        
        /// <remarks/>
        srp,
        
        /// <remarks/>
        scn,
        
        /// <remarks/>
        sco,
        
        /// <remarks/>
        scr,
        
        /// <remarks/>
        hrv,
        
        /// <remarks/>
        sel,
        
        /// <remarks/>
        sem,
        
        /// <remarks/>
        sga,
        
        /// <remarks/>
        sgn,
        
        /// <remarks/>
        shn,
        
        /// <remarks/>
        sid,
        
        /// <remarks/>
        sin,
        
        /// <remarks/>
        sio,
        
        /// <remarks/>
        sit,
        
        /// <remarks/>
        sla,
        
        /// <remarks/>
        slo,
        
        /// <remarks/>
        slk,
        
        /// <remarks/>
        slv,
        
        /// <remarks/>
        sma,
        
        /// <remarks/>
        sme,
        
        /// <remarks/>
        smi,
        
        /// <remarks/>
        smj,
        
        /// <remarks/>
        smn,
        
        /// <remarks/>
        smo,
        
        /// <remarks/>
        sms,
        
        /// <remarks/>
        sna,
        
        /// <remarks/>
        snd,
        
        /// <remarks/>
        snk,
        
        /// <remarks/>
        sog,
        
        /// <remarks/>
        som,
        
        /// <remarks/>
        son,
        
        /// <remarks/>
        sot,
        
        /// <remarks/>
        spa,
        
        /// <remarks/>
        srd,
        
        /// <remarks/>
        srr,
        
        /// <remarks/>
        ssa,
        
        /// <remarks/>
        ssw,
        
        /// <remarks/>
        suk,
        
        /// <remarks/>
        sun,
        
        /// <remarks/>
        sus,
        
        /// <remarks/>
        sux,
        
        /// <remarks/>
        swa,
        
        /// <remarks/>
        swe,
        
        /// <remarks/>
        syr,
        
        /// <remarks/>
        tah,
        
        /// <remarks/>
        tai,
        
        /// <remarks/>
        tam,
        
        /// <remarks/>
        tat,
        
        /// <remarks/>
        tel,
        
        /// <remarks/>
        tem,
        
        /// <remarks/>
        ter,
        
        /// <remarks/>
        tet,
        
        /// <remarks/>
        tgk,
        
        /// <remarks/>
        tgl,
        
        /// <remarks/>
        tha,
        
        /// <remarks/>
        tib,
        
        /// <remarks/>
        bod,
        
        /// <remarks/>
        tig,
        
        /// <remarks/>
        tir,
        
        /// <remarks/>
        tiv,
        
        /// <remarks/>
        tkl,
        
        /// <remarks/>
        tlh,
        
        /// <remarks/>
        tli,
        
        /// <remarks/>
        tmh,
        
        /// <remarks/>
        tog,
        
        /// <remarks/>
        ton,
        
        /// <remarks/>
        tpi,
        
        /// <remarks/>
        tsi,
        
        /// <remarks/>
        tsn,
        
        /// <remarks/>
        tso,
        
        /// <remarks/>
        tuk,
        
        /// <remarks/>
        tum,
        
        /// <remarks/>
        tup,
        
        /// <remarks/>
        tur,
        
        /// <remarks/>
        tut,
        
        /// <remarks/>
        tvl,
        
        /// <remarks/>
        twi,
        
        /// <remarks/>
        tyv,
        
        /// <remarks/>
        udm,
        
        /// <remarks/>
        uga,
        
        /// <remarks/>
        uig,
        
        /// <remarks/>
        ukr,
        
        /// <remarks/>
        umb,
        
        /// <remarks/>
        und,
        
        /// <remarks/>
        urd,
        
        /// <remarks/>
        uzb,
        
        /// <remarks/>
        vai,
        
        /// <remarks/>
        ven,
        
        /// <remarks/>
        vie,
        
        /// <remarks/>
        vol,
        
        /// <remarks/>
        vot,
        
        /// <remarks/>
        wak,
        
        /// <remarks/>
        wal,
        
        /// <remarks/>
        war,
        
        /// <remarks/>
        was,
        
        /// <remarks/>
        wel,
        
        /// <remarks/>
        cym,
        
        /// <remarks/>
        wen,
        
        /// <remarks/>
        wln,
        
        /// <remarks/>
        wol,
        
        /// <remarks/>
        xal,
        
        /// <remarks/>
        xho,
        
        /// <remarks/>
        yao,
        
        /// <remarks/>
        yap,
        
        /// <remarks/>
        yid,
        
        /// <remarks/>
        yor,
        
        /// <remarks/>
        ypk,
        
        /// <remarks/>
        zap,
        
        /// <remarks/>
        zen,
        
        /// <remarks/>
        zha,
        
        /// <remarks/>
        znd,
        
        /// <remarks/>
        zul,
        
        /// <remarks/>
        zun,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
    }
}
