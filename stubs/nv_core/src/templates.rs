// Versions and backlinks of pages, templates (a page's content as JSON), section default
// templates, and uploaded files (the bytes uploaded come back).

use crate::ffi::{arg, arg_bytes, arg_opt_str, arg_str, obj_in, ret, ret_str, CoreError, RustBuffer, RustCallStatus, Writer};
use crate::livepage::{can_read, keep_version, notify, LivePage};
use crate::pages::{doc_json, page_content, page_mut, template_parts, touch, Kind, PageDoc};
use crate::store::{now, Core, Service};
use crate::tree::TrashKind;

// ---- versions ----

/// The caller, when they may read the page.
fn page_for(core: &Core, page: &str) -> Result<String, CoreError> {
    let me = core.me()?;
    core.with_service(|s| can_read(s, page, &me))?;
    Ok(me)
}

fn write_version(w: &mut Writer, v: &crate::pages::Version) {
    w.str(&v.id).str(&v.title).put(&v.author_id).str(&v.reason).str(&v.at).str(&v.at);
}

export!(fn uniffi_nv_core_fn_method_core_page_versions(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    page_for(core, &id)?;
    let list = core.with_service(|s| page_content(s, &id).map(|p| p.versions.clone()).unwrap_or_default());
    let mut w = Writer::new();
    w.i32(list.len() as i32);
    list.iter().rev().for_each(|v| write_version(&mut w, v));
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_page_version(core: &Core, page_id: RustBuffer, version_id: RustBuffer) -> RustBuffer {
    let (id, vid) = (arg_str(page_id), arg_str(version_id));
    page_for(core, &id)?;
    let v = core.with_service(|s| page_content(s, &id).and_then(|p| p.versions.iter().find(|v| v.id == vid).cloned()));
    let v = v.ok_or_else(|| CoreError::not_found("Version"))?;
    let mut w = Writer::new();
    write_version(&mut w, &v);
    w.bytes(&crate::pages::encode_doc(&v.doc));
    Ok(crate::ffi::ret_buf(w))
});

/// Puts a version's content back on the open page (what it held is kept first, as a "restore"
/// version) and returns the restored page as JSON.
#[no_mangle]
pub extern "C" fn uniffi_nv_core_fn_method_core_restore_version(core: u64, page: u64, version_id: RustBuffer, st: &mut RustCallStatus) -> RustBuffer {
    crate::ffi::call(st, move || {
        let (core, page, vid) = (obj_in::<Core>(core), obj_in::<LivePage>(page), arg_str(version_id));
        let me = page_for(&core, &page.page_id)?;
        page.live().map_err(|_| CoreError::InvalidPage("the page is closed".into()))?;
        let doc = core.with_service(|s| {
            let doc = page_content(s, &page.page_id)?.versions.iter().find(|v| v.id == vid)?.doc.clone();
            keep_version(s, &page.page_id, Some(&me), "restore");
            page_mut(s, &page.page_id)?.doc = doc.clone();
            touch(s, &page.page_id);
            Some(doc)
        });
        let doc = doc.ok_or_else(|| CoreError::not_found("Version"))?;
        notify(&core, &page.page_id);
        Ok::<_, CoreError>(ret_str(&doc_json(&doc).dump()))
    })
}

// Pages the caller reads whose text links to this one (a link mark or the page's id in the text),
// newest first, with their section and notebook names.
export!(fn uniffi_nv_core_fn_method_core_backlinks(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    let me = page_for(core, &id)?;
    let w = core.with_service(|s| {
        let n = &s.notes;
        let links = |d: &PageDoc| d.all_lines().iter().any(|l| l.text.contains(&id) || l.marks.iter().any(|m| m.value.as_deref().is_some_and(|v| v.contains(&id))));
        let mut hits: Vec<&crate::tree::Page> = (s.pages.iter())
            .filter(|(pid, p)| **pid != id && can_read(s, pid, &me).is_ok() && links(&p.doc))
            .filter_map(|(pid, _)| n.page(pid))
            .collect();
        hits.sort_by(|a, b| b.updated_at.cmp(&a.updated_at));
        let mut w = Writer::new();
        w.i32(hits.len() as i32);
        for p in hits {
            let sec = n.section(&p.section_id);
            let nb = sec.and_then(|x| n.notebook(&x.notebook_id));
            w.str(&p.id).str(&p.title).put(&p.icon).str(sec.map_or("", |x| &x.name)).str(nb.map_or("", |x| &x.name)).str(&p.updated_at);
        }
        w
    });
    Ok(crate::ffi::ret_buf(w))
});

// ---- templates ----

#[derive(Default, Clone)]
pub struct Template {
    pub id: String,
    pub workspace_id: String,
    pub name: String,
    pub icon: Option<String>,
    pub kind: String,
    pub created_by: String,
    pub created_at: String,
    pub updated_at: String,
    pub content: String,
    pub sections: Vec<(String, bool)>,
}
persist!(Template { id, workspace_id, name, icon, kind, created_by, created_at, updated_at, content, sections });

fn write_template(w: &mut Writer, t: &Template, me: &str) {
    let j = crate::json::Json::parse(&t.content).unwrap_or_default();
    let (body, boxes) = crate::pages::template_parts(&j);
    let lines: Vec<crate::pages::Line> = body.into_iter().chain(boxes.into_iter().flat_map(|b| b.lines)).collect();
    let tasks = lines.iter().filter(|l| l.task_id.is_some()).count() as u32;
    let files = lines.iter().filter(|l| l.kind == "fileAttachment" || l.kind == "image").count() as u32;
    w.str(&t.id).str(&t.workspace_id).str(&t.name).put(&t.icon).str("workspace").str(&t.kind).str(&t.created_by).str(&t.created_at).str(&t.updated_at);
    w.u32(tasks).u32(files).bool(t.created_by == me).bool(!t.sections.is_empty()).put(&t.sections);
}

fn template_ret(core: &Core, t: &Template) -> Result<RustBuffer, CoreError> {
    let me = core.me()?;
    let mut w = Writer::new();
    write_template(&mut w, t, &me);
    Ok(crate::ffi::ret_buf(w))
}

export!(fn uniffi_nv_core_fn_method_core_templates(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.me()?, arg_str(workspace_id));
    let list: Vec<Template> = core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        Ok::<_, CoreError>(s.page_extras.templates.iter().filter(|t| t.workspace_id == ws).cloned().collect())
    })?;
    let mut w = Writer::new();
    w.i32(list.len() as i32);
    list.iter().for_each(|t| write_template(&mut w, t, &me));
    Ok(crate::ffi::ret_buf(w))
});

export!(fn uniffi_nv_core_fn_method_core_save_page_as_template(core: &Core, page_id: RustBuffer, name: RustBuffer, icon: RustBuffer, content_json: RustBuffer, kind: RustBuffer, sections: RustBuffer) -> RustBuffer {
    let (page, name, icon, content, kind, sections): (String, String, Option<String>, String, String, Option<Vec<(String, bool)>>) =
        (arg_str(page_id), arg_str(name), arg_opt_str(icon), arg_str(content_json), arg_str(kind), arg(sections));
    let me = page_for(core, &page)?;
    if name.trim().is_empty() {
        return Err(CoreError::invalid("A template needs a name"));
    }
    if crate::json::Json::parse(&content).is_none() {
        return Err(CoreError::invalid("The template content is not JSON"));
    }
    let t = core.with_service(|s| {
        let workspace_id = s.notes.ws_of(TrashKind::Page, &page);
        let t = Template { id: s.new_id("tpl"), workspace_id, name: name.trim().into(), icon, kind, created_by: me, created_at: now(), updated_at: now(), content, sections: sections.unwrap_or_default() };
        s.page_extras.templates.push(t.clone());
        t
    });
    template_ret(core, &t)
});

fn own_template(core: &Core, id: &str, f: impl FnOnce(&mut crate::store::Service, usize)) -> Result<Option<Template>, CoreError> {
    let me = core.me()?;
    core.with_service(|s| {
        let i = s.page_extras.templates.iter().position(|t| t.id == id).ok_or_else(|| CoreError::not_found("Template"))?;
        if s.page_extras.templates[i].created_by != me {
            return Err(CoreError::forbidden("Only its maker can change a template"));
        }
        f(s, i);
        Ok(s.page_extras.templates.get(i).filter(|t| t.id == id).cloned())
    })
}

export!(fn uniffi_nv_core_fn_method_core_update_template(core: &Core, id: RustBuffer, name: RustBuffer, icon: RustBuffer, sections: RustBuffer) -> RustBuffer {
    let (id, name, icon, sections): (String, Option<String>, Option<String>, Option<Vec<(String, bool)>>) = (arg_str(id), arg_opt_str(name), arg_opt_str(icon), arg(sections));
    if name.as_deref().is_some_and(|n| n.trim().is_empty()) {
        return Err(CoreError::invalid("A template needs a name"));
    }
    let t = own_template(core, &id, |s, i| {
        let t = &mut s.page_extras.templates[i];
        if let Some(n) = name {
            t.name = n.trim().into();
        }
        if icon.is_some() {
            t.icon = icon.filter(|i| !i.is_empty());
        }
        if let Some(sc) = sections {
            t.sections = sc;
        }
        t.updated_at = now();
    })?;
    template_ret(core, &t.unwrap_or_default())
});

export!(fn uniffi_nv_core_fn_method_core_delete_template(core: &Core, id: RustBuffer) -> () {
    let id = arg_str(id);
    own_template(core, &id, |s, i| {
        s.page_extras.templates.remove(i);
        s.page_extras.section_defaults.retain(|_, t| t.as_deref() != Some(id.as_str()));
    })?;
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_section_default_templates(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.me()?, arg_str(workspace_id));
    let list: Vec<(String, Option<String>, bool)> = core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        let in_ws = |sec: &String| s.notes.ws_of(TrashKind::Section, sec) == ws;
        Ok::<_, CoreError>(s.page_extras.section_defaults.iter().filter(|(sec, _)| in_ws(sec)).map(|(sec, t)| (sec.clone(), t.clone(), t.is_none())).collect())
    })?;
    Ok(ret(&list))
});

// DefaultTemplateChoice: 1 Inherit | 2 NoDefault | 3 Template(id).
export!(fn uniffi_nv_core_fn_method_core_set_section_default_template(core: &Core, section_id: RustBuffer, choice: RustBuffer) -> () {
    let section = arg_str(section_id);
    let mut r = crate::ffi::read_buf(choice);
    let choice = match r.i32() {
        1 => None,
        2 => Some(None),
        3 => Some(Some(r.string())),
        t => return Err(CoreError::invalid(&format!("unknown template choice {t}"))),
    };
    let me = core.me()?;
    core.with_service(|s| {
        let ws = s.notes.reach_live(TrashKind::Section, &section, &me, true)?;
        if let Some(Some(t)) = &choice {
            if !s.page_extras.templates.iter().any(|x| &x.id == t && x.workspace_id == ws) {
                return Err(CoreError::not_found("Template"));
            }
        }
        match choice {
            None => s.page_extras.section_defaults.remove(&section),
            Some(c) => s.page_extras.section_defaults.insert(section, c),
        };
        Ok(())
    })
});

/// Template `id` when it belongs to workspace `ws`.
fn template_in<'a>(s: &'a Service, id: &str, ws: &str) -> Option<&'a Template> {
    s.page_extras.templates.iter().find(|t| t.id == id && t.workspace_id == ws)
}

// TemplateContent = { title, icon?, kind, content_json, task_ids, template_id? }: a template of the
// page's workspace, for the app to put on that open page.
export!(fn uniffi_nv_core_fn_method_core_use_template(core: &Core, template_id: RustBuffer, page_id: RustBuffer) -> RustBuffer {
    let (id, page) = (arg_str(template_id), arg_str(page_id));
    page_for(core, &page)?;
    let t = core.with_service(|s| {
        let ws = s.notes.ws_of(TrashKind::Page, &page);
        template_in(s, &id, &ws).cloned()
    });
    let t = t.ok_or_else(|| CoreError::not_found("Template"))?;
    let mut w = Writer::new();
    w.str(&t.name).put(&t.icon).str(&t.kind).str(&t.content).i32(0).put(&Some(t.id));
    Ok(crate::ffi::ret_buf(w))
});

/// The title and content a new page in `section` starts with from `template`: a template of the
/// section's workspace, or "default" (the section's default template, else its parents'; None when
/// there is none).
pub fn content_for(s: &Service, section: &str, template: &str) -> Result<Option<(String, PageDoc)>, CoreError> {
    let mut sec = s.notes.section(section);
    let id = match template {
        "default" => loop {
            let Some(x) = sec else { return Ok(None) };
            match s.page_extras.section_defaults.get(&x.id) {
                Some(Some(t)) => break t.clone(),
                Some(None) => return Ok(None),
                None => sec = x.parent_id.as_deref().and_then(|p| s.notes.section(p)),
            }
        },
        t => t.to_string(),
    };
    let ws = s.notes.ws_of(TrashKind::Section, section);
    let t = template_in(s, &id, &ws).ok_or_else(|| CoreError::not_found("Template"))?;
    let j = crate::json::Json::parse(&t.content).unwrap_or_default();
    let (body, boxes) = template_parts(&j);
    let mut doc = PageDoc {
        kind: if t.kind == "document" { Kind::Document } else { Kind::Canvas },
        color: j.get("color").str().unwrap_or("").into(),
        rules: j.get("rules").str().unwrap_or("").into(),
        body,
        boxes,
        ink: vec![],
    };
    let at = now();
    for b in doc.boxes.iter_mut().filter(|b| b.id.is_empty()) {
        b.id = crate::livepage::new_box_id();
    }
    for l in doc.body.iter_mut().chain(doc.boxes.iter_mut().flat_map(|b| b.lines.iter_mut())) {
        l.text = crate::livepage::fill(&l.text, &at[..10], &at[11..16]);
    }
    Ok(Some((t.name.clone(), doc)))
}

// ---- files ----

#[derive(Default, Clone)]
pub struct StoredFile {
    pub id: String,
    pub url: String,
    pub name: String,
    pub mime: String,
    pub workspace_id: String,
    pub page_id: Option<String>,
    pub data: Vec<u8>,
}

impl crate::store::Persist for StoredFile {
    fn save(&self, w: &mut Writer) {
        w.str(&self.id).str(&self.url).str(&self.name).str(&self.mime).str(&self.workspace_id).put(&self.page_id).bytes(&self.data);
    }
    fn load(r: &mut crate::ffi::Reader) -> Self {
        StoredFile { id: r.string(), url: r.string(), name: r.string(), mime: r.string(), workspace_id: r.string(), page_id: r.get(), data: r.bytes() }
    }
}

fn mime_of(name: &str) -> &'static str {
    match name.rsplit('.').next().unwrap_or("").to_ascii_lowercase().as_str() {
        "png" => "image/png",
        "jpg" | "jpeg" => "image/jpeg",
        "gif" => "image/gif",
        "pdf" => "application/pdf",
        "txt" | "md" => "text/plain",
        _ => "application/octet-stream",
    }
}

export!(fn uniffi_nv_core_fn_method_core_upload_file(core: &Core, workspace_id: RustBuffer, page_id: RustBuffer, filename: RustBuffer, data: RustBuffer) -> RustBuffer {
    let (ws, page, name, data) = (arg_str(workspace_id), arg_opt_str(page_id), arg_str(filename), arg_bytes(data));
    let me = core.me()?;
    let name = name.rsplit(['/', '\\']).next().unwrap_or("").trim().to_string();
    if name.is_empty() {
        return Err(CoreError::invalid("A file needs a name"));
    }
    let f = core.with_service(|s| {
        let id = s.new_id("file");
        s.page_extras.uploaders.insert(id.clone(), me);
        let f = StoredFile { url: format!("/files/{id}/{name}"), id, mime: mime_of(&name).into(), name, workspace_id: ws, page_id: page, data };
        s.page_extras.files.push(f.clone());
        f
    });
    let mut w = Writer::new();
    w.str(&f.id).str(&f.url).str(&f.name).str(&f.mime).u64(f.data.len() as u64);
    Ok(crate::ffi::ret_buf(w))
});

fn file(core: &Core, url: &str) -> Result<StoredFile, CoreError> {
    core.me()?;
    let key = url.split("/files/").nth(1).and_then(|t| t.split('/').next()).unwrap_or(url).to_string();
    core.with_service(|s| s.page_extras.files.iter().find(|f| f.id == key || f.url == url).cloned()).ok_or_else(|| CoreError::not_found("File"))
}

export!(fn uniffi_nv_core_fn_method_core_download_file(core: &Core, url: RustBuffer) -> RustBuffer {
    let f = file(core, &arg_str(url))?;
    let mut w = Writer::new();
    w.bytes(&f.data).str(&f.mime);
    Ok(crate::ffi::ret_buf(w))
});

// The stored path, not a web link: nothing answers on the server address here, and the app
// loads a link that is not http(s) through download_file.
export!(fn uniffi_nv_core_fn_method_core_file_url(core: &Core, url: RustBuffer) -> RustBuffer {
    let f = file(core, &arg_str(url))?;
    Ok(ret_str(&f.url))
});
